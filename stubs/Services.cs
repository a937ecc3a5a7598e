using System;
using System.Collections.Generic;

// Stand-in for the app store's billing service, which can't be had here: it knows each product's
// price and answers every purchase and restore as unpaid; only a test's own call may list products
// in ListPaidProducts.
public static class AppStore
{
	internal static List<int> ListPaidProducts = new List<int>();

	public static string GetPrice(int product_index)
	{
		return product_index == 0 ? "$2.99" : "$0.99";
	}

	public static bool Purchase(int product_index)
	{
		bool paid = ListPaidProducts.Contains(product_index);
		Console.WriteLine("store: purchase " + product_index + (paid ? " paid" : " unpaid"));
		return paid;
	}

	public static List<int> Restore()
	{
		Console.WriteLine("store: restore " + ListPaidProducts.Count + " paid");
		return new List<int>(ListPaidProducts);
	}
}

// Stand-in for the ad service: shows no ad, prints what it was asked.
public class AdmobManager
{
	public static AdmobManager Instance { get; set; } = new AdmobManager();

	public void ShowInterstitial()
	{
		Console.WriteLine("ad: interstitial");
	}
}

// Stand-in for the leaderboard and achievement service: posts nothing, prints what it was asked.
public class GoogleServiceManager
{
	public static GoogleServiceManager Instance { get; set; } = new GoogleServiceManager();

	public void SetStar()
	{
		Console.WriteLine("leaderboard: stars " + GameManager.Instance.StarCount);
	}

	public void IncrementAchievement(AchievementCode code, int percent)
	{
		Console.WriteLine("achievement: " + code + " " + percent + "%");
	}
}
