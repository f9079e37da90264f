/*
 * Runs the game's menus, coin display, ads after rounds and in-app purchases as one persistent
 * singleton. Start keeps the first instance across scene loads and destroys later copies, and
 * other scripts reach it through Instance. Buttons lead from environment choice to level choice,
 * and the environment ID stored in PlayerPrefs then picks the scene to load and the key for
 * reading level stars. Purchases and restores turn product IDs into PlayerPrefs unlocks and
 * refresh the child JetCraft items.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {
	static UIManager _instance;
	public static UIManager Instance { get { return _instance; } }

	public GameObject _MainMenu;
	public GameObject _ShopMenu;
	public GameObject _LoadingMenu;
	public GameObject _SettingsMenu;
	public GameObject _GameOverMenu;
	public GameObject MissionClearMenu;
	public GameObject _SelectLevelMenu;
	public GameObject _LevelDetailsMenu;
	public GameObject _SelectEnvironmentMenu;

	int totalLevels;
	public Text GameDescriptionText;
	public Text CashCoins,shopCashCoins;

	public List<string> iapsAndroid, iapsIPhone;
	public string androidIAPSecret;

	public GameObject[] Jets;
	public GameObject GoJet;

	public Level currentLevel;
	public Image Stars;

	private void Start(){
		// The first plane is marked owned on every start, even in a duplicate that is about to be
		// destroyed.
		PlayerPrefs.SetInt ("Plane1", 1);  //first plane
		if (_instance == null) {
			// Coin text is filled before Instance is set, so it reads PlayerPrefs directly rather
			// than going through the singleton.
			OnCashUpdate ();
			_instance = this;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			IAPManager.SharedInstance.InitIAP (iapsIPhone, iapsAndroid, androidIAPSecret); 
			DontDestroyOnLoad (gameObject);
		} else {
			// A copy from a reloaded scene removes itself so only the first manager survives.
			DestroyImmediate (gameObject);
		}
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

	}

	public void OnCashUpdate(){
		// Players with no saved coins are shown 100.
		CashCoins.text = "CASH : " + PlayerPrefs.GetInt ("_Coins", 100);
		shopCashCoins.text = CashCoins.text;
	}

	public void HideLoading(){
		_LoadingMenu.SetActive (false);	
	}

	public void ShowDescription(){
		_LevelDetailsMenu.SetActive (true);
	}

	#region GameOverFunctions
	public void ShowGameOver(){
		// Range(0, 3) returns 0, 1 or 2 with equal chance: 0 shows an interstitial, 1 a video and
		// 2 the cross promo.
		int randomAds = UnityEngine.Random.Range (0, 3);  
		if (randomAds == 1) {
			Debug.Log ("video");  
			AdsManager.SharedInstance.ShowVideoInterstitialAds ();
		} else if (randomAds == 0) {
			Debug.Log ("inter");  
			AdsManager.SharedInstance.ShowInterstitialAds ();
		} else {
			Debug.Log ("cross promo");
			AdsManager.SharedInstance.ShowCBCrossPromo (false);  
		}

		_MainMenu.SetActive (true);
		_GameOverMenu.SetActive (true);
	}

	public void ShowLevelComplete(){ 
		RateUs.SharedInstance.gameplayNumber++;
		// Only the second and third completions offer the rating prompt, and only if Rated is
		// still 0; every other case shows one of the three random ads.
		if (RateUs.SharedInstance.gameplayNumber == 2 || RateUs.SharedInstance.gameplayNumber == 3) { 
			if (PlayerPrefs.GetInt ("Rated", 0) == 0) {
				RateUs.SharedInstance.ShowRateUs ();
			} else {
				int randomAds = UnityEngine.Random.Range (0, 3);  
				if (randomAds == 1) {
					Debug.Log ("video");  
					AdsManager.SharedInstance.ShowVideoInterstitialAds ();
				} else if (randomAds == 0) {
					Debug.Log ("inter");  
					AdsManager.SharedInstance.ShowInterstitialAds ();
				} else {
					Debug.Log ("cross promo");
					AdsManager.SharedInstance.ShowCBCrossPromo (false);  
				}
			}
		} else {
			
			int randomAds = UnityEngine.Random.Range (0, 3);  
			if (randomAds == 1) {
				Debug.Log ("video");  
				AdsManager.SharedInstance.ShowVideoInterstitialAds ();
			} else if (randomAds == 0) {
				Debug.Log ("inter");  
				AdsManager.SharedInstance.ShowInterstitialAds ();
			} else {
				Debug.Log ("cross promo");
				AdsManager.SharedInstance.ShowCBCrossPromo (false);  
			}
		}

		_MainMenu.SetActive (true);
		MissionClearMenu.SetActive (true);
		// Stored stars run from 0 to 3. For example, environment 2, level 5 and 2 stars reads key
		// Level2_5 and gives a fill of 2/3 ≈ 0.67.
		Stars.fillAmount = PlayerPrefs.GetInt("Level" + PlayerPrefs.GetInt ("_selectedEnv", 1) + "_" + currentLevel.levelNumber)/3f;
	}
	#endregion GameOverFunctions

	#region IAPFunctions
	private void SetIAPS(string id)
	{
		// Position 0 in each platform list is no-ads, 1 unlocks Plane4 and 2 unlocks Plane5, so
		// both lists need at least three entries.
		if(id.Equals(iapsAndroid[0]) || id.Equals(iapsIPhone[0]))
		{
			PlayerPrefs.SetInt("noads", 1);
			AdsManager.SharedInstance.DestoryBanner();
		}
		else if(id.Equals(iapsAndroid[1]) || id.Equals(iapsIPhone[1]))
		{
			PlayerPrefs.SetInt("Plane4", 1);			
		}
		else if(id.Equals(iapsAndroid[2]) || id.Equals(iapsIPhone[2]))
		{
			PlayerPrefs.SetInt("Plane5", 1);			
		}
		PlayerPrefs.Save();
		// After the save, shop items under this object redraw to show the new unlock.
		JetCraft[] jetItems = transform.GetComponentsInChildren<JetCraft>();
		foreach(JetCraft item in jetItems)
			item.SetDetails();
	}

	public void BuyIAP(int index)
	{
		Debug.Log("BuyIAP index = " + index);
		// Each call adds one more handler and none is removed here, so each later response runs
		// every handler added so far.
		IAPManager.OnProductPurchased += (string productID, bool result, string error, bool isConsumable) => 
		{
			Debug.Log("Product response recieved: " + productID + " " + result);
			if(result)
			{
				SetIAPS(productID);
			}
		};
		IAPManager.SharedInstance.PurchaseNonConsumableItem(iapsAndroid[index]);
	}
	#endregion IAPFunctions

	#region MenuFunctions

	public void OnPlayAgain() {
		// The menus are turned off after the load is started because this object survives the
		// scene change.
		SceneManager.LoadSceneAsync(0);
		MissionClearMenu.SetActive(false);
		_GameOverMenu.SetActive(false);
	}

	#region Buttons

	public void OnPlayClick() {
		_MainMenu.SetActive (false);
		_SelectEnvironmentMenu.SetActive(true);
	}

	public void OnShopClick() {
		_ShopMenu.SetActive (true);
	}

	public void OnShopCloseClick() {
		_ShopMenu.SetActive (false);
		AdsManager.SharedInstance.ShowInterstitialAds ();      
	}

	public void OnSettingsClick() {
		_SettingsMenu.SetActive (true);
	}

	public void OnSettingsCloseClick() {
		_SettingsMenu.SetActive (false);
		AdsManager.SharedInstance.ShowInterstitialAds ();
	}

	public void OnMoreGameClick() {
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
	}

	public void OnNoAdsClick() {
		BuyIAP(0);
	}

	public void OnRestoreClick()
	{
		IAPManager.OnProductRestored += (string productID) =>
		{
			SetIAPS(productID);
		};
		IAPManager.SharedInstance.RestoreNonConsumableItem();
	}
	#endregion Buttons

	public void OnEnvironmentSelected(int environmentId) {
		PlayerPrefs.SetInt ("_selectedEnv", environmentId);
		_SelectEnvironmentMenu.SetActive(false);
		_SelectLevelMenu.SetActive(true);
	}

	public void OnLevelClick(Level level) {
		currentLevel = level;
		GameDescriptionText.text = level.description;
		_LoadingMenu.SetActive (true);
		_SelectLevelMenu.SetActive(false);
		// The environment ID doubles as the scene build index, with 1 as the default.
		SceneManager.LoadScene(PlayerPrefs.GetInt ("_selectedEnv", 1));
	}

	public void OnLevelDescriptionOKClick() {
		_LevelDetailsMenu.SetActive (false);
		// SelectedJet indexes Jets and defaults to the first entry.
		GoJet = (GameObject)Instantiate(Jets [PlayerPrefs.GetInt ("SelectedJet", 0)]);
		Camera.main.GetComponent<AirStrikeKit.FlightView> ().Target = GoJet;
	}
	#endregion MenuFunctions
}
