// Stand-in for Leadbolt's AppTracker SDK: loadModuleToCache caches a placement, loadModule shows a
// cached one, uses it up and raises the module events.
using System;
using System.Collections.Generic;

namespace AppTrackerUnitySDK
{
	public static class AppTrackerAndroid
	{
		static HashSet<string> cached = new HashSet<string>();
		public static event Action<string> onModuleLoadedEvent = delegate { }, onModuleCachedEvent = delegate { },
			onModuleClosedEvent = delegate { }, onModuleClickedEvent = delegate { };
		public static event Action<string, string, bool> onModuleFailedEvent = delegate { };
		public static event Action<bool> onMediaFinishedEvent = delegate { };

		public static void startSession(string apiKey) { }
		public static bool isAdReady(string placement) => cached.Contains(placement);

		public static void loadModuleToCache(string placement)
		{
			cached.Add(placement);
			onModuleCachedEvent(placement);
		}

		public static void loadModule(string placement)
		{
			// Nothing is shown here if the placement is not cached, whereas Leadbolt's loadModule
			// loads the ad itself and then displays it.
			if (!cached.Remove(placement)) return;
			Console.WriteLine("ad: Leadbolt " + placement);
			onModuleLoadedEvent(placement);
			if (placement == "video") onMediaFinishedEvent(true);
			onModuleClosedEvent(placement);
		}
	}
}
