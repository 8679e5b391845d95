// Stand-in for the billing service: every purchase answers unpaid and gives nothing. Only a
// test's own call may set answerPaid. See README.md.
using System;
using UnityEngine;

namespace DorleNoGame.Tools
{
	public class UnityIAPManager : MonoBehaviour
	{
		public static bool answerPaid;

		public void BuyProductID(string productId)
		{
			if (!answerPaid)
			{
				Console.WriteLine("[billing] " + productId + " not paid (stand-in)");
				return;
			}
			Console.WriteLine("[billing] " + productId + " paid");
			PopupShopGame shop = FindObjectOfType<PopupShopGame>();
			if (productId == "inapp_2usd") shop.CallBackInApp_2USD();
			else if (productId == "inapp_5usd") shop.CallBackInApp_5USD();
		}
	}
}
