// Stand-in for the Unity Ads SDK: Initialize caches one ad for each placement, Show prints the
// placement, uses its ad up and reports the result.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		const string defaultZone = "video";
		static HashSet<string> ready = new HashSet<string>();

		public static void Initialize(string gameId)
		{
			ready.Add(defaultZone);
			ready.Add("rewardedVideo");
		}

		public static bool IsReady(string zone = defaultZone) => ready.Contains(zone);

		public static void Show(string zone = defaultZone, ShowOptions options = null)
		{
			if (!ready.Remove(zone)) return;
			Console.WriteLine("ad: Unity Ads " + zone);
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
