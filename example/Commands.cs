// The typed input of the start: taps, presses, keys, waits, the network, and what the game shows.
using System;
using System.Linq;
using UnityEngine;

public static class Commands
{
	/// <summary>
	/// Runs one typed line. The first word picks the command and the rest of the line, trimmed, is
	/// its argument, so "click Play" taps the object named Play.
	/// </summary>
	public static void Run(string line)
	{
		// Trimming first stops a leading space from making an empty command word. With a count of
		// 2, the second part keeps all the remaining text.
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines that begin with # do nothing.
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "click": Tap(arg, "OnClick", null); break;
			// press and release send OnPress with true or false, the bool that HoldButton.OnPress
			// takes.
			case "press": Tap(arg, "OnPress", true); break;
			case "release": Tap(arg, "OnPress", false); break;
			// The argument must name a KeyCode member exactly, because Enum.Parse is
			// case-sensitive here and throws on an unknown name. Engine.Frame is called once after
			// each key change.
			case "keydown": Engine.HoldKey(Enum.Parse<KeyCode>(arg)); Engine.Frame(); break;
			case "keyup": Engine.ReleaseKey(Enum.Parse<KeyCode>(arg)); Engine.Frame(); break;
			case "wait":
				// Seconds are parsed with the invariant culture and turned into 60 Frame calls per
				// second, rounded, so "wait 1.5" gives 90. The loop stops early once QuitRequested
				// is set.
				for (int i = (int)Math.Round(double.Parse(arg, System.Globalization.CultureInfo.InvariantCulture) * 60); i > 0 && !Engine.QuitRequested; i--)
					Engine.Frame();
				break;
			case "offline": Engine.SetReachability(NetworkReachability.NotReachable); break;
			case "online": Engine.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork); break;
			case "show": Show(); break;
			case "prefs":
				foreach (var pair in PlayerPrefs.values) Console.WriteLine(pair.Key + " = " + pair.Value);
				break;
			default: Console.WriteLine("unknown command: " + words[0]); break;
		}
	}

	/// <summary>
	/// The lookup and the message run inside the callback handed to Engine.Frame, not at the moment
	/// of the call.
	/// </summary>
	static void Tap(string name, string message, object value)
	{
		Engine.Frame(() =>
		{
			GameObject target = GameObject.Find(name);
			// GameObject.Find sees only active objects. An object with a disabled BoxCollider is
			// refused, and one with no BoxCollider always gets the message.
			BoxCollider area = target == null ? null : target.GetComponent<BoxCollider>();
			if (target == null) Console.WriteLine("no active object named " + name);
			else if (area != null && !area.enabled) Console.WriteLine(name + " cannot be tapped now: refused");
			else target.SendMessage(message, value);
		});
	}

	/// <summary>
	/// Prints the scene name, then one line for each listed component on each object active in the
	/// hierarchy, so one object can give several lines.
	/// </summary>
	static void Show()
	{
		Console.WriteLine("scene " + Engine.LoadedScene);
		foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
		{
			UILabel label = go.GetComponent<UILabel>();
			UISprite sprite = go.GetComponent<UISprite>();
			UnityEngine.UI.Text text = go.GetComponent<UnityEngine.UI.Text>();
			UnityEngine.UI.Image image = go.GetComponent<UnityEngine.UI.Image>();
			tk2dTextMesh mesh = go.GetComponent<tk2dTextMesh>();
			tk2dSprite sprite2d = go.GetComponent<tk2dSprite>();
			tk2dSpriteAnimator animator = go.GetComponent<tk2dSpriteAnimator>();
			EnemyController enemy = go.GetComponent<EnemyController>();
			if (label != null) Console.WriteLine("label " + go.name + ": " + label.text);
			if (mesh != null) Console.WriteLine("label " + go.name + ": " + mesh.text);
			if (text != null) Console.WriteLine("text " + go.name + ": " + text.text);
			if (sprite != null) Console.WriteLine("sprite " + go.name + ": " + sprite.spriteName);
			// An Image with no sprite prints nothing; one with a sprite prints its texture's width
			// and height.
			if (image != null && image.sprite != null) Console.WriteLine("image " + go.name + ": " + image.sprite.texture.width + "x" + image.sprite.texture.height);
			// tk2d sprites with an empty name are left out.
			if (sprite2d != null && sprite2d.spriteName != "") Console.WriteLine("sprite " + go.name + " " + go.transform.position + ": " + sprite2d.spriteName);
			// The player's clip is skipped here because the player line below already prints it.
			if (animator != null && animator.clipName != "" && go.GetComponent<PlayerController>() == null) Console.WriteLine("anim " + go.name + ": " + animator.clipName);
			if (enemy != null) Console.WriteLine("enemy " + go.name + " " + go.transform.position + (enemy.enemyDie ? " dead" : ""));
			if (go.GetComponent<EnemyHoaController>() != null) Console.WriteLine("enemy " + go.name + " " + go.transform.position);
		}
		// Only a scene that has a MainScene gets the player line and the counts line.
		if (MainScene.Instance == null) return;
		Transform player = MainScene.Instance.transPlayerUser;
		// isShield is checked first, so it wins when both flags are set.
		string form = GameContex.isShield ? "shield" : GameContex.isSupperMario ? "big" : "small";
		Console.WriteLine("player " + player.position + " " + form + " " + player.GetComponent<tk2dSpriteAnimator>().clipName
			+ (player.GetComponent<PlayerController>().playerDie ? " dead" : "") + (player.localScale.x < 0 ? " facing left" : " facing right"));
		Console.WriteLine("coins " + CacheGame.GetTotalCoinGame() + " bullets " + GameContex.numBullet + " stars " + MainScene.Instance.numStarInMain);
	}
}
