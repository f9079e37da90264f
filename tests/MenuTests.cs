/*
 * Checks the shop, paid items, settings, the rating prompt and ads from the menu, starting each
 * test from a fresh game built by the Play base class. Payments are answered through
 * IAP.answerPaid, and typed answers are fed through Console.SetIn. Ad and store calls show up as
 * console lines that Said collects and clears.
 */
using System;
using System.IO;
using Prime31;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
	/// <summary>
	/// Reads the label on a shop jet, which holds its price or selection state.
	/// </summary>
	static string Jet (string name) { return Host.Find<JetCraft> (name).SelectText.text; }

	[Fact]
	public void CoinsBuyAndSelectAJetThatTheNextLevelSpawns ()
	{
		Run ("tap Shop");
		Assert.Equal ("Selected", Jet ("Plane1"));
		// With 100 coins, the 300-coin jet cannot be bought and stays unselected.
		Run ("tap Plane3");
		Assert.Equal ("CASH : 100", Text ("ShopCash"));
		Assert.Equal ("Buy for 300 Coins", Jet ("Plane3"));
		// The 50-coin jet is bought and selected, and both cash labels drop to 50.
		Run ("tap Plane2");
		Assert.Equal ("CASH : 50", Text ("Cash"));
		Assert.Equal ("CASH : 50", Text ("ShopCash"));
		Assert.Equal ("Selected", Jet ("Plane2"));
		Assert.Equal ("Select", Jet ("Plane1"));
		Run ("tap CloseShop");
		Fly ();
		Assert.Equal ("Jet2", UIManager.Instance.GoJet.name);
	}

	[Fact]
	public void PremiumJetsAndNoAdsUnlockOnlyWhenPaid ()
	{
		// While IAP.answerPaid is false, the premium jet and the no-ads purchase change nothing.
		Run ("tap Shop", "tap Plane4", "tap NoAds");
		Assert.Equal ("Buy for $1.99", Jet ("Plane4"));
		Assert.Equal (0, PlayerPrefs.GetInt ("noads"));
		IAP.answerPaid = true;
		Run ("tap Plane5");
		Assert.Equal ("Select", Jet ("Plane5"));
		// Discards earlier output so the banner message checked next comes from the no-ads
		// purchase.
		Said ();
		Run ("tap NoAds");
		Assert.Equal (1, PlayerPrefs.GetInt ("noads"));
		Assert.Contains ("AdMob banner destroyed", Said ());
		AdsManager.SharedInstance.ShowInterstitialAds ();
		AdsManager.SharedInstance.ShowVideoInterstitialAds ();
		AdsManager.SharedInstance.ShowCBCrossPromo (true);
		// After no-ads is bought, interstitials and cross promotion print nothing, but rewarded
		// videos still play.
		Assert.DoesNotContain ("shown", Said ());
		Assert.True (AdsManager.SharedInstance.ShowRewardedVideoAds ());
		Assert.Contains ("Unity Ads video shown at", Said ());
	}

	[Fact]
	public void RestoreGivesBackAPaidNoAds ()
	{
		// The constructor sets the platform to Android, where no Restore button is made.
		Assert.Null (Host.Find<Button> ("Restore"));
		IAP.answerPaid = true;
		Run ("tap NoAds");
		// StartAfresh wipes prefs but leaves IAP.sold alone, so restore still finds the earlier
		// purchase.
		StartAfresh ();
		Assert.Equal (0, PlayerPrefs.GetInt ("noads"));
		UIManager.Instance.OnRestoreClick ();
		Assert.Equal (1, PlayerPrefs.GetInt ("noads"));
	}

	[Fact]
	public void VolumeSliderSavesItsPrefAndMusicFollowsNextFrame ()
	{
		Run ("tap Settings");
		Host.Do ("slide Volume 0.2");
		Assert.Equal (0.2f, PlayerPrefs.GetFloat ("Volume"));
		// The pref is saved at once, but the music keeps 0.5 until the next frame.
		Assert.Equal (0.5f, Host.Find<AudioSource> ("Music").volume);
		Host.Step ();
		Assert.Equal (0.2f, Host.Find<AudioSource> ("Music").volume);
	}

	[Fact]
	public void SecondClearedLevelAsksToRateAndYesOpensTheStore ()
	{
		ClearLevel ();
		Assert.DoesNotContain ("Like the Game?", Said ());
		// Answers the rating prompt, which first appears on the second cleared level, with 1.
		Console.SetIn (new StringReader ("1\n"));
		ClearLevel ();
		Assert.Contains ("Open URL: market://details?id=com.example.jetfighter", Said ());
		ClearLevel ();
		Assert.DoesNotContain ("Like the Game?", Said ());
	}

	[Fact]
	public void AnyOtherAnswerLeavesTheGameUnratedAndAsksAgain ()
	{
		ClearLevel ();
		// An answer of 2 leaves Rated at 0, so the prompt comes again on the next clear.
		Console.SetIn (new StringReader ("2\n"));
		ClearLevel ();
		Assert.Equal (0, PlayerPrefs.GetInt ("Rated"));
		Said ();
		ClearLevel ();
		Assert.Contains ("Like the Game?", Said ());
	}

	[Fact]
	public void AdsShowAtStartOnClosingMenusAndRewardVideos ()
	{
		Run ("wait 0.5");
		string said = Said ();
		Assert.Contains ("AdMob banner loaded at Top", said);
		// Splitting on the message gives two parts, so it was printed exactly once.
		Assert.Equal (2, said.Split ("Chartboost interstitial shown at CrossPromo").Length);
		Run ("tap Shop", "tap CloseShop");
		Assert.Contains ("Chartboost interstitial shown at None", Said ());
		// Output from this direct call is discarded before the Settings check below.
		Chartboost.showInterstitial ("None");
		Said ();
		Run ("tap Settings", "tap CloseSettings");
		Assert.Contains ("AdMob interstitial shown", Said ());
		int reward = 0;
		// A completed rewarded video should report a reward of 50.
		AdsManager.SharedInstance.OnRewardedVideoCompleted += r => reward = r;
		Assert.True (AdsManager.SharedInstance.ShowRewardedVideoAds ());
		Assert.Equal (50, reward);
		// Marking the rewarded zone as loading makes the next rewarded video come from Chartboost
		// instead.
		Advertisement.loading.Add ("rewardedVideoZone");
		Said ();
		Assert.True (AdsManager.SharedInstance.ShowRewardedVideoAds ());
		Assert.Contains ("Chartboost rewarded video shown at None", Said ());
		// A restart on iPhone should print the Unity Ads initialisation for its game id.
		Application.platform = RuntimePlatform.IPhonePlayer;
		StartAfresh ();
		Assert.Contains ("Unity Ads initialised for game 126974", Said ());
	}

	[Fact]
	public void CrossPromoShowsAListedAppAndOpensItsStorePage ()
	{
		Sprite icon = Host.Find<Image> ("CrossPromo").sprite;
		Assert.NotNull (icon);
		Run ("tap CrossPromo");
		// One of the three listed apps is opened, and the icon should then change to another
		// sprite.
		Assert.Matches ("Open URL: market://details\\?id=com\\.example\\.(tankbattle|seapatrol|helirescue)", Said ());
		Assert.NotSame (icon, Host.Find<Image> ("CrossPromo").sprite);
	}

	[Fact]
	public void MoreGamesOpensTheDeveloperPage ()
	{
		Run ("tap MoreGames");
		Assert.Contains ("Open URL: https://play.google.com/store/apps/developer?id=Example+Studio", Said ());
	}
}
