using System;
using System.IO;

namespace Player
{
	/// <summary>
	/// The start: `dotnet run --project player [--data DIR]`, then one command a line on standard
	/// input until it ends. Saved settings and boards live in DIR (PLAYER_DATA, else a folder
	/// under the user's local data).
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string dataPath = Environment.GetEnvironmentVariable("PLAYER_DATA");
			for (int i = 0; i + 1 < args.Length; i++) {
				if (args[i] == "--data") {
					dataPath = args[i + 1];
				}
			}
			if (string.IsNullOrEmpty(dataPath)) {
				dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "bun-puzzle-player");
			}
			GamePlayer player = new GamePlayer(dataPath);
			string line;
			while ((line = Console.In.ReadLine()) != null) {
				Console.Out.Write(player.Execute(line));
				Console.Out.Flush();
			}
			return 0;
		}
	}
}
