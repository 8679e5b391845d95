// Stand-in for the Facebook analytics service: prints what it would log. See README.md.
using System;
using UnityEngine;

namespace DorleNoGame.Tools
{
	public class FacebookManager : MonoBehaviour
	{
		public void LogBuyItem(string item, float price, string currency)
		{
			Console.WriteLine("[facebook] buy " + item + " " + price + " " + currency);
		}

		public void LogCompleteLevel(string level)
		{
			Console.WriteLine("[facebook] complete level " + level);
		}
	}
}
