using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A player session through the example's scenes and commands, on its own PlayerPrefs file;
// what the game prints is captured, and a script exception fails the test.
public class Play : IDisposable
{
	public readonly string Prefs = Path.GetTempFileName();
	readonly bool taptap;
	readonly StringWriter output = new StringWriter(), errors = new StringWriter();
	readonly TextWriter oldOut = Console.Out, oldError = Console.Error;

	public Play(bool taptap = false, int width = 640, int height = 960)
	{
		this.taptap = taptap;
		// GetTempFileName creates the file; deleting it starts the game with no saved prefs.
		File.Delete(Prefs);
		Console.SetOut(output);
		Console.SetError(errors);
		Player.Start(Prefs, width, height, taptap);
		// Seeded after Start, so random draws repeat between runs.
		UnityEngine.Random.InitState(7);
	}

	// Runs the commands; returns what they printed.
	public string Do(params string[] commands)
	{
		// Only what these commands print is returned, not earlier output.
		int from = output.GetStringBuilder().Length;
		foreach (string command in commands)
			Player.Do(command);
		return output.ToString().Substring(from);
	}

	// A later run of the game on the same PlayerPrefs file.
	public void Restart()
	{
		Player.Start(Prefs, Screen.width, Screen.height, taptap);
	}

	public void Dispose()
	{
		Console.SetOut(oldOut);
		Console.SetError(oldError);
		File.Delete(Prefs);
		Assert.Equal("", errors.ToString());
	}
}
