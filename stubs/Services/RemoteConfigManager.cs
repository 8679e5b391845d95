// Stand-in for the remote-config service: every value is the game's default from
// RemoteConfigDefaults.txt (src/, copied beside the build), and 0 for a key it lacks. See
// README.md.
using System;
using System.IO;
using UnityEngine;

namespace DorleNoGame.Tools
{
	public struct ConfigValue
	{
		public long LongValue;
	}

	public class RemoteConfigManager : MonoBehaviour
	{
		public ConfigValue GetValue(string key)
		{
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "RemoteConfigDefaults.txt")))
			{
				string[] pair = line.Split('=');
				if (pair.Length == 2 && pair[0].Trim() == key) return new ConfigValue { LongValue = long.Parse(pair[1].Trim()) };
			}
			return new ConfigValue();
		}
	}
}
