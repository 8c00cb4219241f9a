// Stand-in for the Android native plug-in's AdMob controller (SA_Singleton<AndroidAdMobController>)
// and its pop-ups, and for the GoogleMobileAds namespaces: an interstitial is ready once loaded;
// showing prints it, uses it up and raises OnInterstitialOpened.
using System;

public enum GoogleGender { Male }
public enum AndroidMonth { MARCH = 3 }
public enum GADInAppResolution { RESOLUTION_SUCCESS }

public interface GoogleMobileAdBanner { }

public class SA_Singleton<T> where T : new()
{
	public static readonly T instance = new T();
}

public class AndroidAdMobController
{
	public event Action OnInterstitialLoaded = delegate { };
	public event Action OnInterstitialOpened = delegate { };
	public event Action<string> OnAdInAppRequest = delegate { };
	bool loaded;

	public void Init(string adUnitId) { }
	public void SetInterstisialsUnitID(string adUnitId) { }
	public void SetGender(GoogleGender gender) { }
	public void AddKeyword(string keyword) { }
	public void SetBirthday(int year, AndroidMonth month, int day) { }
	public void TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) { }
	public void RecordInAppResolution(GADInAppResolution resolution) { }

	public void LoadInterstitialAd()
	{
		loaded = true;
		OnInterstitialLoaded();
	}

	// Loads an interstitial and shows it as soon as it is loaded.
	public void StartInterstitialAd()
	{
		LoadInterstitialAd();
		ShowInterstitialAd();
	}

	public void ShowInterstitialAd()
	{
		if (!loaded) return;
		loaded = false;
		Console.WriteLine("ad: AdMob interstitial");
		OnInterstitialOpened();
	}
}

public static class AN_PoupsProxy
{
	public static void showMessage(string title, string message) => Console.WriteLine(title + ": " + message);
}

namespace GoogleMobileAds.Api
{
	// GameController names these namespaces and uses none of their types.
	public class AdRequest { }
}
