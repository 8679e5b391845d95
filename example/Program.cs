// The start: does the engine's part for the game in src/. Builds the scenes, loads Home, then
// takes one command a line from standard input until the input ends or the game quits.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "level.txt"));
		Engine.LoadScene("Home");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			Commands.Run(line);
	}
}
