using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Starts each test afresh, as a new run of the app would: no objects, no prefs, time 0, and
	/// the game's static fields back at their initial values.
	/// </summary>
	public static class Fresh
	{
		public static string DataPath()
		{
			return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		}

		// The game's writable static fields as they were before any test ran.
		static readonly List<KeyValuePair<FieldInfo, object>> initial = Snapshot();

		static List<KeyValuePair<FieldInfo, object>> Snapshot()
		{
			List<KeyValuePair<FieldInfo, object>> fields = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Type t in typeof(GameDbo).Assembly.GetTypes()) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!f.IsInitOnly && !f.IsLiteral && !t.IsGenericTypeDefinition) {
						fields.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
					}
				}
			}
			return fields;
		}

		static object Copy(object value)
		{
			if (value is Array) {
				return ((Array)value).Clone();
			}
			if (value is IList && value.GetType().IsGenericType) {
				return Activator.CreateInstance(value.GetType(), value);
			}
			return value;
		}

		public static void Statics()
		{
			foreach (KeyValuePair<FieldInfo, object> pair in initial) {
				pair.Key.SetValue(null, Copy(pair.Value));
			}
		}

		/// <summary>An empty engine, for rules that need no scene.</summary>
		public static void Engine(string dataPath = null)
		{
			Statics();
			EngineHost.Reset(dataPath ?? DataPath());
		}

		/// <summary>The player as the program starts it, on a new data folder unless given one.</summary>
		public static GamePlayer Player(string dataPath = null)
		{
			Statics();
			return new GamePlayer(dataPath ?? DataPath());
		}

		/// <summary>Standard output while the action runs: where the activity stand-in prints.</summary>
		public static string Activity(Action action)
		{
			TextWriter old = Console.Out;
			StringWriter captured = new StringWriter();
			Console.SetOut(captured);
			try {
				action();
			} finally {
				Console.SetOut(old);
			}
			return captured.ToString();
		}
	}
}
