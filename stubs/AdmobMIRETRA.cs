// Stand-in for the ad service (it can't be had here): each call prints what the service would do
// now. No ad, network or key.
using System;

public static class AdmobMIRETRA
{
	public static void _showBanner() { Console.WriteLine("ad: banner shown"); }
}

public static class AdmobMIRETRA_Interstitial
{
	public static void _loadInterstitialAd() { Console.WriteLine("ad: full-screen ad loaded"); }
	public static void _showInterstitialImmediately() { Console.WriteLine("ad: full-screen ad shown"); }
}
