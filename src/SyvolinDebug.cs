/*
 * Logging wrappers that forward to Unity's Debug only while isDebugBuild is true.
 */
using UnityEngine;

public sealed class SyvolinDebug
{
	/// <summary>
	/// Captured once from Debug.isDebugBuild; being a public field, it can be reassigned to switch
	/// logging at runtime.
	/// </summary>
	public static bool isDebugBuild = Debug.isDebugBuild;

	public static void Log (object message)
	{
		if (isDebugBuild) {
			Debug.Log (message);
		}
	}

	public static void Log (object message, Object context)
	{
		if (isDebugBuild) {
			Debug.Log (message, context);
		}
	}

	public static void LogError (object message)
	{
		if (isDebugBuild) {
			Debug.LogError (message);
		}
	}

	public static void LogError (object message, Object context)
	{
		if (isDebugBuild) {
			Debug.LogError (message, context);
		}
	}

	public static void LogWarning (object message)
	{
		if (isDebugBuild) {
			// Converted to a string first, so the warning variants need a non-null message.
			Debug.LogWarning (message.ToString ());
		}
	}

	public static void LogWarning (object message, Object context)
	{
		if (isDebugBuild) {
			Debug.LogWarning (message.ToString (), context);
		}
	}
}
