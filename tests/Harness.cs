using System;
using System.IO;
using DorleNoGame.Tools;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test clean, then drives the game through the example's scenes and commands and
/// reads what it prints.
/// </summary>
public abstract class Harness : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();

	protected Harness()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		GameContex.curLevel = 1;
		GameContex.nextLevel = 2;
		GameContex.numCoin = 0;
		GameContex.numBullet = 0;
		GameContex.isSupperMario = false;
		GameContex.isShield = false;
		GameContex.isClickBtnFromMain = false;
		GameContex.admobShowReadyScene = true;
		GameContex.requestVideoAds = false;
		UnityIAPManager.answerPaid = false;
		UnityEngine.Random.InitState(7);
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	/// <summary>Starts at Home, with the example's level map or the given one.</summary>
	protected void Start(params string[] map)
	{
		string path = Path.Combine(AppContext.BaseDirectory, "level.txt");
		if (map.Length > 0)
		{
			path = Path.GetTempFileName();
			File.WriteAllLines(path, map);
		}
		Program.Start(path);
	}

	/// <summary>All that was printed since the test began.</summary>
	protected string Printed { get { return output.ToString(); } }

	/// <summary>Runs the commands and returns what was printed meanwhile.</summary>
	protected string Run(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string command in commands) Commands.Run(command);
		return output.ToString().Substring(from);
	}

	/// <summary>From Home into the level, with the given saved values set first.</summary>
	protected void Play(int level, params (string key, int value)[] prefs)
	{
		Run("wait 0.1");
		foreach (var pref in prefs) PlayerPrefs.SetInt(pref.key, pref.value);
		Run("click Play", "click Level" + level, "click SelectPlay", "wait 0.1");
	}

	protected static int Pref(string key) { return PlayerPrefs.GetInt(key); }
	protected static Transform Player { get { return MainScene.Instance.transPlayerUser; } }
	protected static GameObject Find(string name) { return GameObject.Find(name); }
	protected static string LabelText(string name) { return Find(name).GetComponent<UILabel>().text; }
	protected static string SpriteName(string name) { return Find(name).GetComponent<UISprite>().spriteName; }
}
