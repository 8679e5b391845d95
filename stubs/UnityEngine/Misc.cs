// Stand-in for the Unity engine: input, PlayerPrefs, Application, Debug, resources, sound and the
// small types the game's scripts name. Not the engine; see README.md.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape, UpArrow, DownArrow, LeftArrow, RightArrow }

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Engine.keysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Held only in memory in this stub, so values last only while the process runs, unlike
		/// Unity, which saves them to disk.
		/// </summary>
		public static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>();
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static NetworkReachability internetReachability { get { return Engine.reachability; } }
		public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
		/// <summary>
		/// Only prints and sets a flag here, and the program keeps running. Unity closes the
		/// player.
		/// </summary>
		public static void Quit() { Console.WriteLine("[quit]"); Engine.QuitRequested = true; }
		public static void LoadLevel(string name) { Engine.pendingScene = name; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[log] " + message); }
		public static void LogError(object message) { Console.WriteLine("[error] " + message); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite { texture = texture }; }
	}

	public class AudioClip : Object { }

	public static class Resources
	{
		/// <summary>
		/// Always returns a new clip named after the path here, even where no asset exists, unlike
		/// Unity, which returns null for a missing path.
		/// </summary>
		public static T Load<T>(string path) where T : AudioClip, new() { return new T { name = path }; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; Console.WriteLine("[sound] play " + clip.name + (loop ? " (loop)" : "")); }
		public void Stop() { if (isPlaying) Console.WriteLine("[sound] stop " + clip.name); isPlaying = false; }
		public void Pause() { if (isPlaying) Console.WriteLine("[sound] pause " + clip.name); isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("[sound] " + clip.name); }
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { public string text; }
	public class Image : MonoBehaviour { public Sprite sprite; }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly System.Collections.Generic.List<UnityAction> listeners = new System.Collections.Generic.List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}
}

namespace UnityEngine.Advertisements { }
