/*
 * Plays the game through the shared Play harness to check the level list, starting a level, the
 * HUD, level results and the return to the menu. Each test begins from a fresh game set up by the
 * base constructor. It drives play with text commands through Run and Host and reads the screen
 * back by object name. Said returns and clears the captured console output, so ad messages can be
 * checked one step at a time.
 */
using AirStrikeKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WELBELIXWeaponSystem;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests : Play
{
	/// <summary>What any of the three kinds of ad prints when shown.</summary>
	const string AnyAd = "Unity Ads video shown|interstitial shown at None|AdMob interstitial shown|interstitial shown at CrossPromo";

	[Fact]
	public void LevelListOpensLevelOneAndFillsSavedStars ()
	{
		// Two saved stars on level 1 should fill the star image to 2/3, which is the 0.67 checked
		// below.
		PlayerPrefs.SetInt ("Level1_1", 2);
		Run ("tap Play", "tap Env1");
		Assert.True (Host.Find<Button> ("1").interactable);
		Assert.False (Host.Find<Button> ("2").interactable);
		Assert.NotNull (Host.Find<Button> ("10"));
		Assert.Null (Host.Find<Button> ("11"));
		Assert.Equal (0.67f, Host.Find<Button> ("1").transform.GetChild (2).GetComponent<Image> ().fillAmount, 2);
	}

	[Fact]
	public void LevelsAndStarsAreKeptPerEnvironment ()
	{
		// Level unlocks are keyed by environment number, so this unlock and the stars saved under
		// Level1_1 must not show in environment 2.
		PlayerPrefs.SetInt ("LevelsUnlocked2", 3);
		PlayerPrefs.SetInt ("Level1_1", 3);
		Run ("tap Play", "tap Env2");
		Assert.True (Host.Find<Button> ("3").interactable);
		Assert.False (Host.Find<Button> ("4").interactable);
		Assert.Equal (0, Host.Find<Button> ("1").transform.GetChild (2).GetComponent<Image> ().fillAmount);
	}

	[Fact]
	public void StartingALevelLoadsItsSceneThenSpawnsTheSelectedJet ()
	{
		Run ("tap Play", "tap Env2");
		int loads = 0;
		// Counts scene loads so the test can check that tapping a level loads exactly once.
		SceneManager.build += index => loads++;
		Host.Do ("tap 1");
		Assert.Equal (1, loads);
		Assert.Equal (2, Host.scene);
		Assert.Equal ("Loading...", Text ("Loading"));
		// The loading text stays until the next frame step.
		Host.Step ();
		Assert.Null (Host.Find<Text> ("Loading"));
		Assert.Equal ("Shoot down 2 enemy jets.", Text ("Description"));
		Run ("tap OK");
		Assert.Equal ("Jet1", UIManager.Instance.GoJet.name);
		Assert.Same (UIManager.Instance.GoJet, Camera.main.GetComponent<FlightView> ().Target);
		Assert.Null (Host.Find<Text> ("Description"));
	}

	[Fact]
	public void HudFollowsKillsArmourAndAmmoThroughAReload ()
	{
		Fly ();
		// Killing a jet worth 100 and taking 10 damage should give one kill, a score of 100 and 90
		// armour.
		Run ("kill 100", "hit 10");
		Assert.Equal ("Kills : 1", Text ("Kills"));
		Assert.Equal ("Score : 100", Text ("Score"));
		Assert.Equal ("ARMOR : 90", Text ("Armour"));
		Run ("tap Shoot");
		Assert.Equal ("4", Text ("Bullets"));
		// The first shot shows 4 rounds left, so five shots empty the magazine and start the
		// reload.
		Run ("tap Shoot", "tap Shoot", "tap Shoot", "tap Shoot");
		Assert.StartsWith ("Reloading ", Text ("Bullets"));
		Run ("wait 2");
		Assert.Equal ("5", Text ("Bullets"));
		Run ("tap Weapon");
		Assert.Equal ("2", Text ("Bullets"));
	}

	[Fact]
	public void ClearingALevelPaysScoreGivesStarsAndUnlocksTheNext ()
	{
		Fly ();
		// The 20 damage leaves 80 HP, which earns two stars. The cash is 350 because the starting
		// 100 is added to the 250 scored.
		Run ("hit 20", "kill 100", "kill 150");
		// Discards earlier output so the ad assertion below sees only what the level end prints.
		Said ();
		Run ("wait 2");
		Assert.Equal ("CASH : 350", Text ("Cash"));
		Assert.Equal (2, PlayerPrefs.GetInt ("Level1_1"));
		Assert.Equal (0.67f, Host.Find<Image> ("Stars").fillAmount, 2);
		Assert.Equal (2, PlayerPrefs.GetInt ("LevelsUnlocked1"));
		Assert.False (UIManager.Instance.GoJet.activeSelf);
		Assert.Matches (AnyAd, Said ());
	}

	[Fact]
	public void StarsComeFromHpAndReplaysKeepTheUnlockCount ()
	{
		int[] hp = { 90, 60, 30, 29 };
		for (int i = 0; i < hp.Length; i++) {
			// Prefs are wiped on each pass, so each HP value is tried alone. The unlock count of 5
			// must survive clearing level 1.
			StartAfresh ();
			PlayerPrefs.SetInt ("LevelsUnlocked1", 5);
			Fly ();
			// HP values of 90, 60, 30 and 29 should give 3, 2, 1 and 0 stars.
			Object.FindObjectOfType<DamageManager> ().HP = hp [i];
			Run ("kill 1", "kill 1", "wait 2");
			Assert.Equal (3 - i, PlayerPrefs.GetInt ("Level1_1"));
			Assert.Equal (5, PlayerPrefs.GetInt ("LevelsUnlocked1"));
		}
	}

	[Fact]
	public void LevelCompletesTwoSecondsAfterTheLastKill ()
	{
		Fly ();
		// The third kill restarts the two-second delay, so 2.5 seconds after the second kill there
		// are still no stars.
		Run ("kill 1", "kill 1", "wait 1", "kill 1", "wait 1.5");
		Assert.Null (Host.Find<Image> ("Stars"));
		Run ("wait 0.5");
		Assert.NotNull (Host.Find<Image> ("Stars"));
	}

	[Fact]
	public void GameOverComesThreeSecondsAfterTheJetIsLost ()
	{
		Fly ();
		Run ("kill 100", "hit 100", "wait 2.5");
		Assert.Null (Host.Find<Button> ("PlayAgain"));
		Said ();
		Run ("wait 0.5");
		Assert.Equal ("GAME OVER", Text ("Title"));
		// The starting 100 cash plus the 100 scored gives 200.
		Assert.Equal ("CASH : 200", Text ("Cash"));
		Assert.False (UIManager.Instance.GoJet.activeSelf);
		Assert.Matches (AnyAd, Said ());
	}

	[Fact]
	public void PlayAgainReturnsToTheMenuWithoutTheGameScene ()
	{
		Fly ();
		GameObject jet = UIManager.Instance.GoJet;
		Run ("hit 100", "wait 3", "tap PlayAgain");
		Assert.Equal (0, Host.scene);
		Assert.Null (Object.FindObjectOfType<GameManager> ());
		Assert.Null (Host.Find<Button> ("Shoot"));
		// Unity objects compare false once destroyed, so the jet from the game scene must be gone.
		Assert.False (jet);
		Assert.NotNull (Host.Find<Button> ("Play"));
		// Only one UIManager may be active after the menu comes back.
		Assert.Single (Engine.Active ().FindAll (c => c is UIManager));
	}
}
