// Stand-in for the ad and store services (interstitial ads, the rating prompt, more apps, the exit ad):
// nothing is shown; each call writes one Debug.Log line naming itself.
using UnityEngine;

public static class AdsTest
{
	public static string UnityAdsId = "";
	public static void InitializAds() { Debug.Log("AdsTest.InitializAds"); }
	public static void LoadAdmobIntertitial() { Debug.Log("AdsTest.LoadAdmobIntertitial"); }
	public static void RateUs() { Debug.Log("AdsTest.RateUs"); }
	public static void ExitDialog() { Debug.Log("AdsTest.ExitDialog"); }
	public static void MoreApps() { Debug.Log("AdsTest.MoreApps"); }
}

public static class AdTapsy
{
	public static bool IsInterstitialReadyToShow()
	{
		Debug.Log("AdTapsy.IsInterstitialReadyToShow");
		return true;
	}

	public static void ShowInterstitial() { Debug.Log("AdTapsy.ShowInterstitial"); }
}
