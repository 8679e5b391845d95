// The start: does the engine's part for the game in src/. Builds the scenes, loads Home, then
// takes one command a line from standard input until the input ends or the game quits.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "level.txt"));
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			Commands.Run(line);
	}

	/// <summary>Registers the scenes with the level map, loads Home and runs its first frame.</summary>
	public static void Start(string mapPath)
	{
		Scenes.Register(mapPath);
		Engine.LoadScene("Home");
		Engine.Frame();
	}
}
