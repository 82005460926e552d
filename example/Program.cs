/*
 * Reads --prefs FILE, --screen WIDTHxHEIGHT and --taptap, starts Player with them, then passes
 * each stdin line to Player.Do, echoed after "> ", until input ends or Player.Done is set.
 */
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = "player.prefs";
		int w = 640, h = 960;
		bool taptap = false;
		for (int i = 0; i < args.Length; i++)
			if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
			else if (args[i] == "--screen" && i + 1 < args.Length)
			{
				var p = args[++i].Split('x');
				// A malformed size exits with 1 before Player starts, even if TryParse has already
				// changed w.
				if (p.Length != 2 || !int.TryParse(p[0], out w) || !int.TryParse(p[1], out h))
				{
					Console.Error.WriteLine("--screen takes WIDTHxHEIGHT, e.g. 640x960");
					return 1;
				}
			}
			else if (args[i] == "--taptap") taptap = true;
		Player.Start(prefs, w, h, taptap);
		string line;
		while (!Player.Done && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Player.Do(line);
		}
		return 0;
	}
}
