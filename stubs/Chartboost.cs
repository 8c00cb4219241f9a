// Stand-in for the Chartboost SDK: cached interstitials and More Apps pages are shown once each,
// and auto-caching caches the next one after a show.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
	}

	public static class Chartboost
	{
		static bool autoCache;
		static HashSet<(string, CBLocation)> cached = new HashSet<(string, CBLocation)>();

		public static void setAutoCacheAds(bool autoCacheAds) => autoCache = autoCacheAds;
		public static void cacheInterstitial(CBLocation location) => cached.Add(("interstitial", location));
		public static void cacheMoreApps(CBLocation location) => cached.Add(("more apps", location));
		public static bool hasInterstitial(CBLocation location) => cached.Contains(("interstitial", location));
		public static bool hasMoreApps(CBLocation location) => cached.Contains(("more apps", location));
		public static void showInterstitial(CBLocation location) => Show("interstitial", location);
		public static void showMoreApps(CBLocation location) => Show("more apps", location);

		static void Show(string kind, CBLocation location)
		{
			// Nothing is shown in this stub if the location has no cached ad, whereas the
			// Chartboost SDK fetches the ad and then shows it.
			if (!cached.Remove((kind, location))) return;
			Console.WriteLine("ad: Chartboost " + kind);
			if (autoCache) cached.Add((kind, location));
		}
	}
}
