/*
 * Wraps several ad SDKs behind static methods that other scripts call at game events. Start
 * initialises Unity Ads, AdMob through AndroidAdMobController, AppLovin, Leadbolt's AppTracker and
 * Chartboost, subscribes to their callbacks and starts caching ads. Each show method checks that a
 * network has an ad ready and either shows it or tries the next network in a fixed order, doing
 * nothing when none is ready. AdMob readiness lives in a static flag set by the loaded callback
 * and cleared when an interstitial opens, so the static methods depend on Start having run on an
 * allAds instance.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements;
using ChartboostSDK;

public class allAds : MonoBehaviour {
	
	private const string MY_INTERSTISIALS_AD_UNIT_ID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
	private string suggestedAdNumber;
	
	private GoogleMobileAdBanner banner2;
	private bool hasInterstitial;
	/// <summary>
	/// Static so the static show methods can read it; true between an AdMob interstitial loading
	/// and opening.
	/// </summary>
	private static bool IsInterstisialsAdReady;
	int count = -1;
	private int adNum = 1;
	public static string PACKAGE_NAME = "com.lorletor.moto.pizza.robot";
	public static string GAME_FULLNAME = "Moto Robot Pizza Delivery";
	public static string MORE_APPS_URL = "https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID";


	void Start(){
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
		// Handlers are attached before LoadInterstitialAd so the first load event sets
		// IsInterstisialsAdReady; OnInterstitialLoaded gets two handlers, one setting the flag and
		// one only logging.
		SA_Singleton<AndroidAdMobController>.instance.Init (MY_INTERSTISIALS_AD_UNIT_ID);
		SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID (MY_INTERSTISIALS_AD_UNIT_ID);
		// Targeting values and the child-directed flag passed to AdMob for its requests.
		SA_Singleton<AndroidAdMobController>.instance.SetGender (GoogleGender.Male);
		SA_Singleton<AndroidAdMobController>.instance.AddKeyword ("game");
		SA_Singleton<AndroidAdMobController>.instance.SetBirthday (1989, AndroidMonth.MARCH, 18);
		SA_Singleton<AndroidAdMobController>.instance.TagForChildDirectedTreatment (false);
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialLoaded += OnInterstisialsLoaded;
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialOpened += OnInterstisialsOpen;
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialLoaded += OnInterstitialLoaded;
		SA_Singleton<AndroidAdMobController>.instance.OnAdInAppRequest += OnInAppRequest;
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd ();

		AppLovin.InitializeSdk();
		AppLovin.PreloadInterstitial();


// The Leadbolt session starts before events are hooked and the "inapp" placement is cached, so the
// cached event can mark hasInterstitial.
AppTrackerUnitySDK.AppTrackerAndroid.startSession("YOUR_LEADBOLT_API_KEY");


AppTrackerUnitySDK.AppTrackerAndroid.onModuleClosedEvent += onModuleClosedEvent;
AppTrackerUnitySDK.AppTrackerAndroid.onModuleFailedEvent += onModuleFailedEvent;
AppTrackerUnitySDK.AppTrackerAndroid.onModuleLoadedEvent += onModuleLoadedEvent;
AppTrackerUnitySDK.AppTrackerAndroid.onModuleCachedEvent += onModuleCachedEvent;
AppTrackerUnitySDK.AppTrackerAndroid.onModuleClickedEvent += onModuleClickedEvent;
AppTrackerUnitySDK.AppTrackerAndroid.onMediaFinishedEvent += onMediaFinishedEvent;

AppTrackerUnitySDK.AppTrackerAndroid.loadModuleToCache("inapp");


		// Auto-caching refills Chartboost after a display; the interstitial and more-apps units
		// are cached up front so the hasInterstitial and hasMoreApps checks can pass.
		Chartboost.setAutoCacheAds(true);
		Chartboost.cacheInterstitial(CBLocation.Default);
		Chartboost.cacheMoreApps(CBLocation.Default);
	}


	void Awake(){

	}
		


	
	
	void Update () {
		
		
	}

	/// <summary>
	/// Plays the given Unity Ads zone, "rewardedVideo" by default, only when it is ready;
	/// AdCallbackHandler just logs a skip or failure and grants nothing on finish.
	/// </summary>
	public void ShowAd (string zone = "rewardedVideo")
	{
		ShowOptions options = new ShowOptions ();
		options.resultCallback = AdCallbackHandler;
		
		if (Advertisement.IsReady (zone)) {
			Advertisement.Show (zone, options);
		}
	}
	
	private void AdCallbackHandler (ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			break;
		case ShowResult.Skipped:
			Debug.Log ("Ad Skipped");
			break;
		case ShowResult.Failed:
			Debug.Log ("Ad failed");
			break;
		}
	}

	
	public void LoadAdsInterstitial(){

	}

	
	public static void adMobInt(){
		// With no loaded interstitial it calls StartInterstitialAd instead of ShowInterstitialAd.
		if (!IsInterstisialsAdReady) {
			SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd ();
		} else {
			SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd ();
		}
	}
	
	public static void adMobIntWithUnity(){
		
						// Unity Ads takes priority; the AdMob branch runs only with a loaded
						// interstitial, so its inner check always reaches ShowInterstitialAd, and
						// nothing is shown when neither is ready.
						if(Advertisement.IsReady())
						{
							Advertisement.Show();
						}
						else if(IsInterstisialsAdReady) 
				{
			if (!IsInterstisialsAdReady) {
				SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd ();
			} else {
				SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd ();
			}

				}
			
		
	}

	public static void appLovinAd(){
		// AppLovin first, then the Leadbolt "inapp" placement when it reports ready.
		if (AppLovin.HasPreloadedInterstitial()) { 
			AppLovin.ShowInterstitial(); 
		}
		else if(AppTrackerUnitySDK.AppTrackerAndroid.isAdReady("inapp"))
		{
				AppTrackerUnitySDK.AppTrackerAndroid.loadModule("inapp");
		}
	}

	public static void leadboltAds(){
		if(AppTrackerUnitySDK.AppTrackerAndroid.isAdReady("inapp"))
		{
			AppTrackerUnitySDK.AppTrackerAndroid.loadModule("inapp");
		}
	}
	public static void leadboltVideoAds(){
		// The Leadbolt "video" placement is checked and loaded only on Android.
		if(Application.platform == RuntimePlatform.Android)
		{
		if(AppTrackerUnitySDK.AppTrackerAndroid.isAdReady("video"))
		{
			AppTrackerUnitySDK.AppTrackerAndroid.loadModule("video");
		}
		}
	}


	public static void unityAds(){
		if(Advertisement.IsReady())
		{
			Advertisement.Show();
		}

	}

	public static void unityAdsWLeadbolt(){
		if(Advertisement.IsReady())
		{
			Advertisement.Show();
		}
		   else if(AppTrackerUnitySDK.AppTrackerAndroid.isAdReady("inapp"))
		{
			AppTrackerUnitySDK.AppTrackerAndroid.loadModule("inapp");
		}
		
	}
	

	

	


	public static void chartboostAdsInter(){
		// Shows a Chartboost interstitial only if one is already cached at the default location;
		// otherwise does nothing.
		if (Chartboost.hasInterstitial(CBLocation.Default)) { 
			Chartboost.showInterstitial(CBLocation.Default); 
		}
		
	}
	



	
	public static void CBMoreAppsAds(){
		if (Chartboost.hasMoreApps(CBLocation.Default)) { 
			Chartboost.showMoreApps(CBLocation.Default); 
		}
		
	}


	
	void OnInterstisialsLoaded() {
		IsInterstisialsAdReady = true;
	}
	
	void OnInterstisialsOpen() {
		IsInterstisialsAdReady = false;
	}
	
	private void OnInterstitialLoaded() {
		Debug.Log ("OnInterstitialLoaded catched with C# Actions usage");
	}
	
	void OnInAppRequest(string productId) {
		
		// Shows a popup naming the product and reports a successful resolution back to AdMob.
		AN_PoupsProxy.showMessage ("In App Request", "In App Request for product Id: " + productId + " received");
		
		SA_Singleton<AndroidAdMobController>.instance.RecordInAppResolution (GADInAppResolution.RESOLUTION_SUCCESS);
	}

	void onModuleClosedEvent(string placement){
		print ("onModuleClosed:" + placement);
	}
	
	void onModuleFailedEvent(string placement,string error,bool cached){
		print ("onModuleFailed:" + placement + ":" + error + ":" + cached);
		
		// A failure on a cached "inapp" module still counts as available; a loaded module clears
		// hasInterstitial and a newly cached one sets it.
		if (cached && placement.Equals ("inapp")) {
			hasInterstitial=true;
		}

	}
	
	void onModuleLoadedEvent(string placement){
		print ("onModuleLoaded:" + placement);
		if(placement.Equals("inapp")){
		hasInterstitial=false;
		}
	}
	
	void onModuleCachedEvent(string placement){
				if (placement.Equals ("inapp")) {
					hasInterstitial=true;
				}
		print ("onModuleCached:" + placement);
	}
	
	void onModuleClickedEvent(string placement){
		print ("onModuleClicked:" + placement);
	}
	
	void onMediaFinishedEvent(bool viewCompleted){
		print ("onMediaFinished:" + viewCompleted);
	}
	
	
}
