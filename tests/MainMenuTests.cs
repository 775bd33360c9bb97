/*
 * Drives the main menu scene through the stub engine as a player would, then checks what was
 * printed and the energy and diamond counts. xUnit makes a fresh instance for each test, and its
 * constructor captures console output, resets the process-wide ad and store switches, loads the
 * scene and runs one second. Click clears the captured text first, so each step sees only its own
 * lines. A step of zero seconds runs no frame.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MainMenuTests
{
	readonly StringWriter output = new StringWriter();
	readonly GameObject mainScripts;

	public MainMenuTests()
	{
		Console.SetOut(output);
		// The variable is process-wide, so a 1 left by an earlier test would make every ad load
		// here fail.
		Environment.SetEnvironmentVariable("ADS_NO_FILL", null);
		StoreController.AnswerPaid = false;
		mainScripts = MainMenuScene.Load();
		// The first frame calls each Start, and the stub answers ad loads a frame after they are
		// asked for.
		Engine.Run(1);
	}

	int Energy => mainScripts.GetComponent<EnergyManager>().Energy;

	// Clicks, unless no method is named, lets the time pass and returns what was printed meanwhile.
	string Click(string target, string method, string argument = null, float seconds = 1)
	{
		output.GetStringBuilder().Clear();
		if (method != null)
			GameObject.Find(target).SendMessage(method, argument);
		Engine.Run(seconds);
		return output.ToString();
	}

	/// <summary>
	/// Counts occurrences: "xAyA" split on "A" gives three pieces, so two.
	/// </summary>
	static int Count(string text, string part) => text.Split(part).Length - 1;

	[Fact]
	public void MainMenuOpens()
	{
		// The trailing newline makes these store texts match only where they end a printed line.
		foreach (var line in new[] { "BottomMenu IsOpen = True", "BackBtn SetActive False", "NativeExpressAdView load requested",
			"NativeExpressAdView shown", "InterstitialAd load requested", "RewardBasedVideoAd load requested",
			"2000 Gems (Game name)\n", "A vault of 2000 gems\n", "$12.99\n" })
			Assert.Contains(line, output.ToString());
	}

	[Fact]
	public void SettingsPopupHidesTheAdViewUntilClosed()
	{
		Assert.Contains("hidden", Click("MainMenu", "OpenSettingsPopup"));
		Assert.Contains("NativeExpressAdView shown", Click("SettingsPopup(Clone)", "DisposePopup"));
	}

	[Fact]
	public void StoreCardsShowTitlesUpToTheBracketAndPrices()
	{
		Assert.Contains("hidden", Click("MainMenu", "OpenStorePopup"));
		var store = GameObject.Find("StorePopup(Clone)").GetComponent<StorePopupController>();
		// The header keeps the space that stood before the bracket in the title.
		Assert.Equal("100 Gems ", store.BlueHeader.text);
		Assert.Equal("600 Gems", store.GreenHeader.text);
		Assert.Equal("$12.99", store.PurplePrice.text);
	}

	[Theory]
	[InlineData(Gems.BLUE_GEM, 100)]
	[InlineData(Gems.RED_GEM, 300)]
	[InlineData(Gems.GREEN_GEM, 600)]
	[InlineData(Gems.PINK_GEM, 900)]
	[InlineData(Gems.YELLOW_GEM, 1200)]
	[InlineData(Gems.PURPLE_GEM, 2000)]
	public void AGemPackAddsItsDiamondsOnlyWhenPaid(string id, int diamonds)
	{
		Click("MainMenu", "OpenStorePopup");
		// Each case starts from zero diamonds, so after one declined and one paid purchase the
		// count equals the pack's size.
		Assert.Contains("purchase failed: ", Click("StorePopup(Clone)", "BuyAttempt", id));
		StoreController.AnswerPaid = true;
		Click("StorePopup(Clone)", "BuyAttempt", id);
		Assert.Equal(diamonds, mainScripts.GetComponent<DiamondManager>().Diamond);
	}

	[Fact]
	public void APurchaseBeforeTheStoreIsInitialisedDoesNothing()
	{
		// Reloading resets the engine, and with no frame run since, the new scene's Start methods
		// have not been called.
		var scripts = MainMenuScene.Load();
		StoreController.AnswerPaid = true;
		scripts.SendMessage("OnPurchaseClicked", Gems.RED_GEM);
		Assert.Equal(0, scripts.GetComponent<DiamondManager>().Diamond);
	}

	[Fact]
	public void ClosingTheStoreShowsTheAdViewAndExchangeKeepsItHidden()
	{
		Click("MainMenu", "OpenStorePopup");
		Assert.Contains("NativeExpressAdView shown", Click("StorePopup(Clone)", "DisposePopup"));
		// Destroy removes the popup from the scene, so Find gives null.
		Assert.Null(GameObject.Find("StorePopup(Clone)"));
		Click("MainMenu", "OpenStorePopup");
		var exchanged = Click("StorePopup(Clone)", "GoExchange");
		Assert.Contains("Instantiate ExchangePopup(Clone)", exchanged);
		Assert.Contains("Destroy StorePopup(Clone)", exchanged);
		Assert.DoesNotContain("shown", exchanged);
	}

	[Fact]
	public void WeaponScreenLoadsHalfASecondAfterTheMenuCloses()
	{
		// The load falls due 0.5 s after the click, so 0.4 s passes without it and the next 0.1 s
		// frame brings it.
		var clicked = Click("MainMenu", "WeaponScreenBtnClicked", seconds: 0.4f);
		Assert.Contains("IsOpen = False", clicked);
		Assert.DoesNotContain("LoadScene", clicked);
		Assert.Contains("LoadScene WeaponScreen", Click(null, null, seconds: 0.1f));
	}

	[Fact]
	public void SocialLinksOpenTheirUrls()
	{
		Assert.Contains("OpenURL https://www.facebook.com/", Click("MainMenu", "Facebook"));
		Assert.Contains("OpenURL https://twitter.com/", Click("MainMenu", "Twitter"));
		Assert.Contains("OpenURL https://play.google.com/", Click("MainMenu", "MoreGame"));
	}

	[Fact]
	public void AVideoGivesOneEnergyAndIsShownAsSoonAsTheNextOneLoads()
	{
		var watched = Click("MainMenu", "WatchVideoClicked", seconds: 2.9f);
		Assert.Contains("hidden", watched);
		Assert.Contains("User rewarded with: 1 energy", watched);
		Assert.DoesNotContain("load requested", watched);
		Assert.Contains("RewardBasedVideoAd load requested", Click(null, null, seconds: 0.1f));
		// With no frame run, the first click meets a video whose load is still pending. The two
		// clicks together must give one more request and one reward, which brings energy to 2.
		var waited = Click("MainMenu", "WatchVideoClicked", seconds: 0) + Click("MainMenu", "WatchVideoClicked");
		Assert.Equal(1, Count(waited, "RewardBasedVideoAd load requested"));
		Assert.Equal(1, Count(waited, "User rewarded"));
		Assert.Equal(2, Energy);
	}

	[Fact]
	public void AVideoThatFailsToLoadWhileWaitingMakesOneAlert()
	{
		Click("MainMenu", "WatchVideoClicked", seconds: 0);
		Environment.SetEnvironmentVariable("ADS_NO_FILL", "1");
		// With fills off, the two later clicks must raise one alert between them and add no
		// energy.
		var failed = Click("MainMenu", "WatchVideoClicked", seconds: 0) + Click("MainMenu", "WatchVideoClicked");
		Assert.Equal(1, Count(failed, "Instantiate VideoAdAlertPopup(Clone)"));
		Assert.Equal(1, Energy);
	}

	[Fact]
	public void RemoveCoinTakesOneEnergy()
	{
		Click("MainMenu", "RemoveCoinTest");
		// Energy starts at zero and is not held there.
		Assert.Equal(-1, Energy);
	}

	[Fact]
	public void InterstitialIsShownWhenLoadedAndRequestedAgainOtherwise()
	{
		var shown = Click("MainScripts", "ShowInterstitial", seconds: 4.9f);
		Assert.Contains("InterstitialAd shown", shown);
		Assert.DoesNotContain("load requested", shown);
		Assert.Contains("InterstitialAd load requested", Click(null, null, seconds: 0.1f));
		// A show while that load is still pending asks for another.
		Assert.Contains("InterstitialAd load requested", Click("MainScripts", "ShowInterstitial", seconds: 0));
		Environment.SetEnvironmentVariable("ADS_NO_FILL", "1");
		// A failed load is not retried for 5 s, but it is retried on the frame after.
		Assert.DoesNotContain("InterstitialAd load requested", Click(null, null, seconds: 5));
		Assert.Contains("InterstitialAd load requested", Click(null, null, seconds: 0.1f));
	}

	[Fact]
	public void DamageAlertGoesToTheArsenalOrClosesWithTheAdViewShown()
	{
		Assert.Contains("LoadScene WeaponScreen", Click("DamageAlertPopup", "GoToArsenal"));
		Assert.Contains("NativeExpressAdView shown", Click("DamageAlertPopup", "DisposePopup"));
		Assert.Null(GameObject.Find("DamageAlertPopup"));
	}
}
