using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Plays Unity's part for the game: registers the scenes, loads "Loading" first as Unity loads
	/// a build's first scene, and carries out typed commands one line at a time, running frames at
	/// the stand-in's fixed step.
	/// </summary>
	public class GamePlayer
	{
		public GamePlayer(string dataPath)
		{
			EngineHost.Reset(dataPath);
			Scenes.RegisterAll();
			EngineHost.LoadScene("Loading");
		}

		/// <summary>
		/// Carries out one command and returns what it prints (empty for most).
		/// </summary>
		public string Execute(string line)
		{
			string[] words = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) {
				return "";
			}
			switch (words[0]) {
			case "tap":
				int col, row;
				if (words.Length != 3 || !int.TryParse(words[1], out col) || !int.TryParse(words[2], out row)) {
					return "usage: tap COL ROW\n";
				}
				return Tap(col, row);
			case "key":
				KeyCode key;
				if (words.Length != 2 || !Enum.TryParse(words[1], out key)) {
					return "usage: key Escape|Menu\n";
				}
				EngineHost.PressKey(key);
				EngineHost.Step();
				return "";
			case "send":
				if (words.Length < 3) {
					return "usage: send OBJECT METHOD [ARG]\n";
				}
				return Send(words[1], words[2], words.Length > 3 ? string.Join(" ", words, 3, words.Length - 3) : null);
			case "wait":
				float seconds;
				if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || !float.IsFinite(seconds)) {
					return "usage: wait SECONDS\n";
				}
				EngineHost.Run(seconds);
				return "";
			case "show":
				return Show();
			default:
				return "unknown command: " + words[0] + " (tap, key, send, wait, show)\n";
			}
		}

		string Tap(int col, int row)
		{
			GridCell cell = BunTableController.Instance == null ? null : BunTableController.Instance.GetGridCellByXY(col, row);
			if (cell == null || cell.Bun == null) {
				return "no tile at " + col + " " + row + "\n";
			}
			Vector3 screen = GameLevelController.Instance.GameCamera.WorldToScreenPoint(cell.Bun.transform.position);
			EngineHost.Click(new Vector2(screen.x, screen.y));
			EngineHost.Step();
			return "";
		}

		string Send(string objectName, string method, string arg)
		{
			if (method == "GetIntegral") {
				return "GetIntegral is billing's answer to a paid purchase; the billing stand-in answers unpaid\n";
			}
			GameObject go = GameObject.Find(objectName);
			if (go == null) {
				return "no active object " + objectName + "\n";
			}
			object value = arg;
			if ((arg == "true" || arg == "false") && !TakesString(go, method)) {
				value = arg == "true";
			} else if (arg != null && arg.StartsWith("@")) {
				value = GameObject.Find(arg.Substring(1));
				if (value == null) {
					return "no active object " + arg.Substring(1) + "\n";
				}
			}
			go.SendMessage(method, value);
			EngineHost.Step();
			return "";
		}

		// The activity's UnitySendMessage always passes a string, so "true" stays one for a method
		// that takes a string (setShowWall); an NGUI checkbox sends a bool.
		static bool TakesString(GameObject go, string method)
		{
			foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>()) {
				MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(string) }, null);
				if (m != null) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The screen as text: the scene, the board top row first (a letter a tile, lower case while
		/// selected, '.' when empty), then each active label, the panels whose animation has played,
		/// the checkboxes, the sprites with a sprite name and the buttons that play an animation.
		/// </summary>
		public string Show()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("scene ").Append(EngineHost.SceneName).Append('\n');
			GridCell corner = BunTableController.Instance == null ? null : BunTableController.Instance.GetGridCellByXY(0, 0);
			if (corner != null && corner.Bun != null) {
				for (int row = Const.REAL_ROWS_COUNT - 1; row >= 0; row--) {
					sb.Append(row.ToString().PadLeft(2)).Append(' ');
					for (int col = 0; col < BunTableController.normalGridColumnCount; col++) {
						sb.Append(TileLetter(col, row));
					}
					sb.Append('\n');
				}
				sb.Append("   ");
				for (int col = 0; col < BunTableController.normalGridColumnCount; col++) {
					sb.Append(col % 10);
				}
				sb.Append('\n');
			}
			foreach (UILabel label in Active<UILabel>()) {
				sb.Append(label.name).Append(": ").Append(label.text.Replace("\n", " "));
				if (label.alpha < 1f) {
					sb.Append(" (alpha ").Append(label.alpha.ToString("0.00", CultureInfo.InvariantCulture)).Append(')');
				}
				sb.Append('\n');
			}
			foreach (Animation panel in Active<Animation>()) {
				if (panel.lastPlayed != null) {
					sb.Append("panel ").Append(panel.name).Append(": ").Append(panel.lastPlayed).Append('\n');
				}
			}
			foreach (UICheckbox checkbox in Active<UICheckbox>()) {
				sb.Append(checkbox.name).Append(": ").Append(checkbox.isChecked ? "on" : "off").Append('\n');
			}
			foreach (UISprite sprite in Active<UISprite>()) {
				if (!string.IsNullOrEmpty(sprite.spriteName)) {
					sb.Append(sprite.name).Append(": ").Append(sprite.spriteName).Append('\n');
				}
			}
			StringBuilder buttons = new StringBuilder();
			foreach (UIButtonPlayAnimation button in Active<UIButtonPlayAnimation>()) {
				buttons.Append(' ').Append(button.name);
			}
			if (buttons.Length > 0) {
				sb.Append("buttons:").Append(buttons).Append('\n');
			}
			return sb.ToString();
		}

		static System.Collections.Generic.IEnumerable<T> Active<T>() where T : Behaviour
		{
			foreach (GameObject go in EngineHost.Objects) {
				if (go.activeInHierarchy) {
					T component = go.GetComponent<T>();
					if (component != null && component.enabled) {
						yield return component;
					}
				}
			}
		}

		public static char TileLetter(int col, int row)
		{
			GridCell cell = BunTableController.Instance.GetGridCellByXY(col, row);
			if (cell == null || cell.Bun == null || !cell.Bun.gameObject.activeInHierarchy) {
				return ' ';
			}
			tk2dSprite sprite = cell.Bun.GetComponent<tk2dSprite>();
			return SpriteLetter(sprite == null ? null : sprite.CurrentSpriteName);
		}

		/// <summary>
		/// "bun_red" gives R, "bun_red_select" r, "bun_empty" '.', "cross_move" '+', others '#'.
		/// </summary>
		public static char SpriteLetter(string spriteName)
		{
			if (string.IsNullOrEmpty(spriteName)) {
				return '?';
			}
			string[] parts = spriteName.Split('_');
			bool selected = spriteName.EndsWith("_select");
			char letter;
			if (parts[0] == "bun" && parts.Length > 1) {
				if (parts[1] == "empty") {
					return '.';
				}
				letter = char.ToUpperInvariant(parts[1][0]);
			} else if (parts[0] == "cross") {
				return '+';
			} else {
				return '#';
			}
			return selected ? char.ToLowerInvariant(letter) : letter;
		}
	}
}
