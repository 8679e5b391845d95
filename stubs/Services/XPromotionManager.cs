// Stand-in for the cross-promotion service: the games come from xpromotion.txt beside it, one
// "title|link" a line, each with a blank icon. See README.md.
using System;
using System.IO;
using UnityEngine;

namespace DorleNoGame.Tools
{
	public class XPDataInfo
	{
		public string title;
		public string marketLink;
		public Texture2D iconTexure;
	}

	public class XPromotionManager : MonoBehaviour
	{
		int next;

		public XPDataInfo GetGameDataToShow()
		{
			string[] games = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "xpromotion.txt"));
			if (games.Length == 0) return null;
			string[] game = games[next++ % games.Length].Split('|');
			return new XPDataInfo { title = game[0], marketLink = game[1], iconTexure = new Texture2D(64, 64) };
		}
	}
}
