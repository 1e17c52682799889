// Stand-ins for two ad networks' interstitials (HZInterstitialAd and AdsPlugin): no ad network
// here, so each prints that an interstitial would show.
using UnityEngine;

public static class HZInterstitialAd
{
	public static void show(string tag) { Debug.Log("HZInterstitialAd: interstitial \"" + tag + "\" would show"); }
}

public class AdsPlugin
{
	public static readonly AdsPlugin Instance = new AdsPlugin();

	public void ShowInterstitial() { Debug.Log("AdsPlugin: interstitial would show"); }
}
