// Stand-in for the AdMob plug-in, which can't be reached here: a loaded interstitial is shown once,
// as a printed line.
using System;

public class AdmobAd {
	static AdmobAd instance = new AdmobAd ();
	bool loaded;

	public static AdmobAd Instance () { return instance; }

	public void LoadInterstitialAd (bool option) { loaded = true; }

	public void ShowInterstitialAd () {
		if (loaded) {
			loaded = false;
			Console.WriteLine ("ad: AdMob interstitial");
		}
	}
}
