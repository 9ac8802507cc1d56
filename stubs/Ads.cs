// Plain stand-ins for the ad and analytics services (the AdMob plug-in, Google Analytics and the
// game's ad handler): nothing is served or sent; each prints what it was asked.
using UnityEngine;

public class AdmobAd
{
	static AdmobAd instance = new AdmobAd ();

	public static AdmobAd Instance () { return instance; }
	public void LoadInterstitialAd (bool show) { Debug.Log ("Ads: interstitial requested"); }
	public void ShowInterstitialAd () { Debug.Log ("Ads: interstitial shown"); }
}

public class GoogleAnalytics
{
	public static GoogleAnalytics instance = new GoogleAnalytics ();

	public void LogScreen (string title) { Debug.Log ("Analytics: " + title); }
}

public class AdsHandler
{
	public static AdsHandler Instance = new AdsHandler ();

	public void LoadAd () { Debug.Log ("Ads: next ad requested"); }
}
