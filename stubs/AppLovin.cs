// Stand-in for the AppLovin SDK: a preloaded interstitial is shown once.
using System;

public static class AppLovin
{
	static bool preloaded;

	public static void InitializeSdk() { }
	public static void PreloadInterstitial() => preloaded = true;
	public static bool HasPreloadedInterstitial() => preloaded;

	public static void ShowInterstitial()
	{
		if (!preloaded) return;
		preloaded = false;
		Console.WriteLine("ad: AppLovin interstitial");
	}
}
