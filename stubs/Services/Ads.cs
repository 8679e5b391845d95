// Stand-in for the AdMob and Unity Ads services: there is no ad network here, so an interstitial
// is only printed and a rewarded video counts as watched to its end, unless the network is off:
// then it cannot load and no callback comes. See README.md.
using System;
using UnityEngine;

namespace DorleNoGame.Tools
{
	public class ShowAdmob : MonoBehaviour
	{
		public void ShowAd()
		{
			Console.WriteLine("[ad] interstitial (stand-in)");
		}

		public void ShowVideoAd()
		{
			RewardVideo("AdMob");
		}

		internal static void RewardVideo(string network)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Console.WriteLine("[ad] " + network + " video could not load: offline (stand-in)");
				return;
			}
			Console.WriteLine("[ad] " + network + " video watched to its end (stand-in)");
			PopupShopGame shop = FindObjectOfType<PopupShopGame>();
			Gift_Manager gift = FindObjectOfType<Gift_Manager>();
			if (shop != null) shop.CallBackShowVideo();
			else if (gift != null) gift.CallBackShowVideo();
		}
	}

	public class ShowUnityads : PersistentSingleton<ShowUnityads>
	{
		public void ShowUnityAds()
		{
			ShowAdmob.RewardVideo("Unity Ads");
		}
	}
}
