/*
 * Drives LevelScene through the same commands the console host takes and checks scene objects,
 * HUD, PlayerPrefs and console output after them. Every test loads a level afresh, with
 * PlayerScore zeroed first; Play also calls OkCanvas so the clock runs. The engine's state is
 * static, so each test reads LevelScene.current after a load.
 */
using System;
using System.IO;
using System.Linq;
using MadLevelManager;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// PlayerScore lives in the static PlayerPrefs and would carry over from the previous test
	/// without this reset.
	/// </summary>
	static LevelScene Start(int level, string car = null)
	{
		PlayerPrefs.SetInt("PlayerScore", 0);
		LevelScene.Start(level, car);
		return LevelScene.current;
	}

	static LevelScene Play(int level = 1)
	{
		var s = Start(level);
		LevelScene.Run("OkCanvas");
		return s;
	}

	/// <summary>
	/// Console.Out comes back in finally, so a failing action does not swallow later output.
	/// </summary>
	static string Output(Action action)
	{
		var old = Console.Out;
		var text = new StringWriter();
		Console.SetOut(text);
		try { action(); } finally { Console.SetOut(old); }
		return text.ToString();
	}

	[Fact]
	public void LevelStartSetsUpTheLevelFromItsArguments()
	{
		var s = Start(2, "Chopper");
		// Level 2 expects the second of each three: parking, Chopper at its start location, and 90
		// s from timeForEachLevel[1]; time stays at scale 0 until OkCanvas.
		LevelScene.Run("wait 1");
		Assert.Equal(new[] { false, true, false }, s.parkings.Select(p => p.activeSelf));
		Assert.Equal(new[] { false, true, false }, s.bikes.Select(b => b.activeSelf));
		Assert.Equal(s.locations[1].transform.position, s.bikes[1].transform.position);
		Assert.Equal("90", s.hud.timer.text);
		Assert.Equal(0, Time.timeScale);
		Assert.False(s.hud.success.activeSelf || s.hud.fail.activeSelf || s.hud.pause.activeSelf);
	}

	[Fact]
	public void OkCanvasLetsTimeRun()
	{
		var s = Play();
		Assert.Equal(1, Time.timeScale);
		Assert.False(s.hud.okCanvas.activeSelf);
	}

	[Fact]
	public void CountdownFailsTheLevelAtZero()
	{
		var s = Play();
		LevelScene.Run("wait 2");
		Assert.Equal("57", s.hud.timer.text);
		// Math.Round(58.1 / 0.02) is 2905 frames, 3005 (60.1 s) in all: the display reads 0, yet
		// fail only shows within the next 50 frames.
		LevelScene.Run("wait 58.1");
		Assert.Equal("0", s.hud.timer.text);
		Assert.False(s.hud.fail.activeSelf);
		LevelScene.Run("wait 1");
		Assert.True(s.hud.fail.activeSelf);
		Assert.All(s.bikes, b => Assert.False(b.GetComponent<BikeControl>().enabled));
	}

	[Fact]
	public void ParkingFillsTheBarAndSendsTheCourierOnce()
	{
		var s = Play();
		// 111 frames of OnTriggerStay leave the bar short of full; 3 more, 114 in all, bring it to
		// 1.
		LevelScene.Run("park 111");
		Assert.True(s.bar.fillAmount < 1);
		LevelScene.Run("park 3");
		Assert.Equal(1, s.bar.fillAmount);
		Assert.False(s.bikes[0].GetComponent<BikeControl>().enabled);
		Assert.Equal(RigidbodyConstraints.FreezeAll, s.bikes[0].GetComponent<Rigidbody>().constraints);
		Assert.False(s.runner.activeSelf || s.parkings[0].activeSelf);
		// Assert.Single fails on a second Boy(Clone), so the courier is spawned once over the 114
		// frames.
		var clone = Assert.Single(GameObject.all, o => o.name == "Boy(Clone)");
		Assert.Equal(s.insPos.position, clone.transform.position);
		LevelScene.Run("road");
		Assert.Equal(0, s.bar.fillAmount);
	}

	[Fact]
	public void DeliveryReleasesTheBikeAndLevelsUp()
	{
		var s = Play();
		LevelScene.Run("park 112");
		LevelScene.Run("Nexttarget");
		var gc = s.bikes[0].GetComponent<GameController>();
		Assert.Equal(1, gc.PizzaDelivered);
		Assert.True(s.bikes[0].GetComponent<BikeControl>().enabled && s.runner.activeSelf);
		Assert.Equal(RigidbodyConstraints.None, s.bikes[0].GetComponent<Rigidbody>().constraints);
		Assert.True(s.parkings[0] == null);
		Assert.Same(s.parkings[gc.ActiveNo], Assert.Single(s.parkings, p => p != null && p.activeSelf));
		// The score is in after 1 s, but the success window shows only during the next 1.1 s.
		LevelScene.Run("wait 1");
		Assert.Equal(5000, PlayerPrefs.GetInt("PlayerScore"));
		Assert.False(s.hud.success.activeSelf);
		// One win sound: LevelUp runs once, not every frame after the delivery.
		Assert.Single(Output(() => LevelScene.Run("wait 1.1")).Split('\n'), l => l.StartsWith("sound win"));
		Assert.Equal(5000, PlayerPrefs.GetInt("PlayerScore"));
		Assert.True(s.hud.success.activeSelf);
	}

	[Theory]
	[InlineData(50f, 5000)]
	[InlineData(40f, 4000)]
	[InlineData(30f, 3000)]
	[InlineData(20f, 2000)]
	[InlineData(19.9f, 1000)]
	public void TimeBonusFollowsTheSecondsLeft(float secondsLeft, int bonus)
	{
		var s = Play();
		// 50 s left scores 5000, 20 s scores 2000, and 19.9 s only 1000.
		s.hud.myTimer = secondsLeft;
		s.hud.LevelUp();
		Assert.Equal(bonus, PlayerPrefs.GetInt("PlayerScore"));
	}

	[Fact]
	public void FifthEnemyHitFailsTheLevel()
	{
		var s = Play();
		for (int i = 0; i < 4; i++) LevelScene.Run("hit");
		// Four hits and 1.1 s leave the level running; the fifth hit fails it within the next 1.1
		// s.
		LevelScene.Run("wait 1.1");
		Assert.False(s.hud.fail.activeSelf);
		LevelScene.Run("hit");
		LevelScene.Run("wait 1.1");
		Assert.True(s.hud.fail.activeSelf);
	}

	[Fact]
	public void PauseFreezesTimeUntilResume()
	{
		var s = Play();
		LevelScene.Run("Pause");
		// The 55 frames still run at timeScale 0, and the pause window and frozen time hold across
		// them.
		LevelScene.Run("wait 1.1");
		Assert.True(s.hud.pause.activeSelf);
		Assert.Equal(0, Time.timeScale);
		LevelScene.Run("resume");
		Assert.False(s.hud.pause.activeSelf);
		Assert.Equal(1, Time.timeScale);
	}

	[Theory]
	[InlineData(1, "LevelSelect")]
	[InlineData(3, "LevelSelectScreen")]
	public void NextMarksTheLevelCompletedAndLeavesAfterTwoSeconds(int level, string scene)
	{
		Start(level);
		// next works without OkCanvas; after 95 frames (1.9 s) the scene is still Game, after 105
		// (2.1 s) it is the select scene for that level.
		LevelScene.Run("next");
		Assert.Equal(1, Time.timeScale);
		Assert.True(MadLevelProfile.IsCompleted("Level " + level));
		LevelScene.Run("wait 1.9");
		Assert.Equal("Game", Application.loadedLevelName);
		LevelScene.Run("wait 0.2");
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void RestartLoadsTheLevelAfresh()
	{
		var old = Play(2);
		LevelScene.Run("hit");
		LevelScene.Run("wait 1");
		// restart builds a new LevelScene, so the static instances must point at the new HUD and
		// controller, with timer and damage reset.
		LevelScene.Run("restart");
		LevelScene.Run("wait 1");
		var s = LevelScene.current;
		Assert.NotSame(old, s);
		Assert.Same(s.hud, Popwindows.instance);
		Assert.Same(s.bikes[0].GetComponent<GameController>(), GameController.ins);
		Assert.Equal("90", s.hud.timer.text);
		Assert.Equal(1, s.hud.Health.fillAmount);
		Assert.Equal(0, Time.timeScale);
		Assert.True(s.hud.okCanvas.activeSelf);
	}

	[Fact]
	public void MenuLoadsTheMainMenu()
	{
		Start(1);
		Assert.Equal("scene=MainMenu", LevelScene.Run("menu"));
	}

	[Fact]
	public void RateOpensTheStorePage()
	{
		Start(1);
		Assert.Contains("open market://details?id=" + allAds.PACKAGE_NAME, Output(() => LevelScene.Run("Rate")));
	}

	// Each wrapper called again and again on a fresh level: the ads it shows, one call a step.
	[Theory]
	[InlineData("adMobInt", "AdMob interstitial|AdMob interstitial")]
	[InlineData("adMobIntWithUnity", "Unity Ads video|AdMob interstitial|")]
	[InlineData("unityAdsWLeadbolt", "Unity Ads video|Leadbolt inapp|")]
	[InlineData("appLovinAd", "AppLovin interstitial|Leadbolt inapp|")]
	[InlineData("ShowAd", "Unity Ads rewardedVideo|")]
	[InlineData("leadboltVideoAds", "")]
	[InlineData("CBMoreAppsAds", "Chartboost more apps")]
	public void WrappersShowTheReadyAdsInTheirOrder(string wrapper, string ads)
	{
		Start(1);
		// Each |-separated entry is one call's ads in order; an empty entry, as at the end of
		// adMobIntWithUnity, means that call showed none.
		foreach (var expected in ads.Split('|'))
		{
			var shown = Output(() => LevelScene.Run(wrapper)).Split('\n').Where(l => l.StartsWith("ad: "));
			Assert.Equal(expected, string.Join("|", shown.Select(l => l.Substring(4).Trim())));
		}
	}
}
