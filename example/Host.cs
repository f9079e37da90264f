// The engine's part for the game's scripts: builds the objects each scene holds, runs frames, and
// turns typed lines into taps. One command a line until the input ends; each is followed by a frame
// and a print of the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using AirStrikeKit;
using WELBELIXWeaponSystem;
using Object = UnityEngine.Object;

/// <summary>
/// Main reads commands until the input ends. Start installs Build as the scene builder and loads
/// scene 0, and every later scene load destroys the scene roots and calls Build again. The prefab
/// root and the static fields below carry over from scene to scene.
/// </summary>
public static class Host
{
	/// <summary>
	/// Every command is followed by one frame of this length, and wait uses it to turn seconds into
	/// frames: wait 1 runs 1 / 0.1 = 10 frames plus the usual frame, so the printed time rises by
	/// 1.1 s.
	/// </summary>
	public const float FrameLength = 0.1f;
	public const string Help = "Commands: tap NAME, slide NAME VALUE, wait SECONDS, kill SCORE, hit DAMAGE";
	/// <summary>The build index of the last scene loaded.</summary>
	public static int scene;
	static GameObject prefabs, levelPrefab;
	static GameObject[] jets;

	public static void Main ()
	{
		Console.WriteLine (Help);
		Start ();
		string line;
		// ReadLine gives null only at the end of input. The popup dialog also reads standard
		// input, so a dialog opened by a command takes the next input line as its answer.
		while ((line = Console.ReadLine ()) != null)
			Run (line);
	}

	/// <summary>Loads the menu scene, as the game's start does, and shows it.</summary>
	public static void Start ()
	{
		// This must be set before LoadScene, because the engine's scene load calls it after
		// destroying the old roots.
		SceneManager.build = Build;
		// The implicit bool is false while prefabs is null, so a second Start reuses the prefabs
		// built by the first.
		if (!prefabs)
			MakePrefabs ();
		SceneManager.LoadScene (0);
		Step ();
	}

	public static void Run (string line)
	{
		Do (line);
		Step ();
	}

	public static void Step ()
	{
		Engine.Frame (FrameLength);
		Print ();
	}

	public static void Do (string line)
	{
		// A blank line leaves one empty word, which falls to the default case and prints the help.
		// A doubled space makes an empty name that matches nothing, and a missing word throws
		// inside the try.
		string[] words = line.Trim ().Split (' ');
		try {
			switch (words [0]) {
			case "tap":
				// Only components on active objects are searched, so a button on a hidden menu
				// reports as not on the screen.
				Button button = Find<Button> (words [1]);
				if (button == null)
					Console.WriteLine ("No button " + words [1] + " on the screen.");
				else if (button.interactable)
					button.onClick.Invoke ();
				else
					Console.WriteLine (words [1] + " can't be tapped.");
				break;
			case "slide":
				Slider slider = Find<Slider> (words [1]);
				if (slider == null)
					Console.WriteLine ("No slider " + words [1] + " on the screen.");
				else
					slider.value = float.Parse (words [2], CultureInfo.InvariantCulture);
				break;
			case "wait":
				// Seconds are rounded to whole frames, with no print between them: wait 2.34 gives
				// 23.4, so 23 frames. Values under 0.05, or negative ones, run no frames.
				for (int i = (int)Math.Round (float.Parse (words [1], CultureInfo.InvariantCulture) / FrameLength); i > 0; i--)
					Engine.Frame (FrameLength);
				break;
			case "kill":
				GameManager game = Object.FindObjectOfType<GameManager> ();
				if (game == null)
					Console.WriteLine ("No level is being played.");
				else
					game.AddScore (int.Parse (words [1]));
				break;
			case "hit":
				// Jets under the inactive prefab root are not searched, so only a DamageManager on
				// an active object in the scene can take the hit.
				DamageManager jet = Object.FindObjectOfType<DamageManager> ();
				if (jet == null)
					Console.WriteLine ("No jet in the air.");
				else
					jet.ApplyDamage (int.Parse (words [1]));
				break;
			default:
				Console.WriteLine (Help);
				break;
			}
		} catch (Exception e) {
			Console.WriteLine (e.Message + " " + Help);
		}
	}

	/// <summary>The first component of this type on an active object of this name.</summary>
	public static T Find<T> (string name) where T : Component
	{
		// Active lists the roots in creation order and walks each one depth first. With duplicate
		// names such as PlayAgain or Title, the first active match wins.
		foreach (Component c in Engine.Active ())
			if (c is T && c.name == name)
				return (T)c;
		return null;
	}

	/// <summary>One line for each menu or root: its buttons ("off" when they can't be tapped), texts,
	/// image fills, sliders and audio volumes.</summary>
	static void Print ()
	{
		Console.WriteLine ("--- scene " + scene + ", " + Time.time.ToString ("0.0", CultureInfo.InvariantCulture) + " s");
		Transform group = null;
		string line = null;
		foreach (Component c in Engine.Active ()) {
			string item = Describe (c);
			if (item == null)
				continue;
			// This climbs to the object just below a scene root: Canvas/MainMenu/Play gives
			// MainMenu, and Canvas/ShopMenu/Plane1/Label gives ShopMenu.
			Transform top = c.transform;
			while (top.parent != null && top.parent.parent != null)
				top = top.parent;
			// A direct child of a root, such as Canvas/Music or HUD/Kills, groups under the root
			// itself, as do a root's own components.
			if (top == c.transform && top.parent != null)
				top = top.parent;
			// Items arrive depth first, so a group met again after another group starts a second
			// line under the same name.
			if (top != group) {
				if (line != null)
					Console.WriteLine (line);
				group = top;
				line = top.name + ":";
			}
			line += " " + item;
		}
		if (line != null)
			Console.WriteLine (line);
	}

	static string Describe (Component c)
	{
		if (c is Button)
			return "[" + c.name + (((Button)c).interactable ? "]" : " off]");
		if (c is Text)
			return c.name + "=\"" + ((Text)c).text + "\"";
		if (c is Image)
			return c.name + " fill " + Number (((Image)c).fillAmount) + (((Image)c).sprite ? " (" + ((Image)c).sprite.name + ")" : "");
		if (c is Slider)
			return c.name + " slider " + Number (((Slider)c).value);
		if (c is AudioSource)
			return c.name + " volume " + Number (((AudioSource)c).volume);
		return null;
	}

	/// <summary>
	/// Numbers get at most two decimals and trailing zeros are dropped: 1 prints 1, 0.5 prints 0.5
	/// and 0.333 prints 0.33.
	/// </summary>
	static string Number (float value) { return value.ToString ("0.##", CultureInfo.InvariantCulture); }

	/// <summary>
	/// The engine calls this on each scene load. Index 0 builds the menu, and every other index
	/// builds the same level scene.
	/// </summary>
	static void Build (int index)
	{
		scene = index;
		if (index == 0)
			BuildMenu ();
		else
			BuildLevel ();
	}

	static void BuildMenu ()
	{
		// The roots start inactive so that added components get no Awake or OnEnable before their
		// fields are set. The SetActive calls at the end send those messages in the order ads,
		// rate, canvas.
		GameObject ads = Root ("AdsManager"), rate = Root ("RateUs"), canvas = Root ("Canvas");
		Set (ads.AddComponent<AdsManager> (), "videoReward", 50);
		Set (rate.AddComponent<RateUs> (), "androidAppID", "com.example.jetfighter");
		UIManager ui = canvas.AddComponent<UIManager> ();
		MoreAppsHandler moreApps = canvas.AddComponent<MoreAppsHandler> ();
		foreach (string id in new string[] { "com.example.tankbattle", "com.example.seapatrol", "com.example.helirescue" })
			moreApps._currentDesc.Items.Add (new MoreAppsHandler.AppItem { Id = id });
		ui.iapsAndroid = new List<string> { "no_ads", "jet_4", "jet_5" };
		ui.iapsIPhone = new List<string> (ui.iapsAndroid);
		ui.androidIAPSecret = "store-public-key";
		ui.Jets = jets;

		GameObject music = Make ("Music", canvas);
		music.AddComponent<AudioSource> ();
		music.AddComponent<SliderPrefs> ().prefsName = "Volume";

		// Only the main menu starts active, and the other menus stay out of Find and Print until
		// something activates them.
		ui._MainMenu = Menu ("MainMenu", canvas, true);
		Tappable ("Play", ui._MainMenu, ui.OnPlayClick);
		Tappable ("Shop", ui._MainMenu, ui.OnShopClick);
		Tappable ("Settings", ui._MainMenu, ui.OnSettingsClick);
		Tappable ("MoreGames", ui._MainMenu, ui.OnMoreGameClick);
		Tappable ("NoAds", ui._MainMenu, ui.OnNoAdsClick);
		Tappable ("Restore", ui._MainMenu, ui.OnRestoreClick).AddComponent<RestoreButton> ();
		GameObject promo = Make ("CrossPromo", ui._MainMenu);
		CrossPromoItem item = promo.AddComponent<CrossPromoItem> ();
		Set (item, "icon", promo.AddComponent<Image> ());
		promo.AddComponent<Button> ().onClick.AddListener (item.OnAdClicked);
		ui.CashCoins = Label ("Cash", ui._MainMenu, "");

		ui._ShopMenu = Menu ("ShopMenu", canvas, false);
		// Prices are indexed by plane number minus one: Plane1 costs 0, Plane3 costs 300 and
		// Plane5 costs 2.99. Planes 4 and 5 are marked premium.
		float[] prices = { 0, 50, 300, 1.99f, 2.99f };
		for (int i = 1; i <= 5; i++) {
			GameObject plane = Make ("Plane" + i, ui._ShopMenu);
			JetCraft jet = plane.AddComponent<JetCraft> ();
			jet.PrefName = plane.name;
			jet.index = i;
			jet.price = prices [i - 1];
			jet.isPremium = i > 3;
			jet.SelectText = Label ("Label", plane, "");
			plane.AddComponent<Button> ().onClick.AddListener (jet.OnClick);
		}
		ui.shopCashCoins = Label ("ShopCash", ui._ShopMenu, "");
		Tappable ("CloseShop", ui._ShopMenu, ui.OnShopCloseClick);

		ui._LoadingMenu = Menu ("LoadingMenu", canvas, false);
		Label ("Loading", ui._LoadingMenu, "Loading...");

		ui._SettingsMenu = Menu ("SettingsMenu", canvas, false);
		GameObject volume = Make ("Volume", ui._SettingsMenu);
		volume.AddComponent<Slider> ();
		SliderPrefs slider = volume.AddComponent<SliderPrefs> ();
		slider.prefsName = "Volume";
		slider.isSlider = true;
		Tappable ("CloseSettings", ui._SettingsMenu, ui.OnSettingsCloseClick);

		ui._GameOverMenu = Menu ("GameOverMenu", canvas, false);
		Label ("Title", ui._GameOverMenu, "GAME OVER");
		Tappable ("PlayAgain", ui._GameOverMenu, ui.OnPlayAgain);

		ui.MissionClearMenu = Menu ("MissionClearMenu", canvas, false);
		Label ("Title", ui.MissionClearMenu, "MISSION CLEAR");
		ui.Stars = Make ("Stars", ui.MissionClearMenu).AddComponent<Image> ();
		Tappable ("PlayAgain", ui.MissionClearMenu, ui.OnPlayAgain);

		ui._SelectEnvironmentMenu = Menu ("SelectEnvironmentMenu", canvas, false);
		Tappable ("Env1", ui._SelectEnvironmentMenu, () => ui.OnEnvironmentSelected (1));
		Tappable ("Env2", ui._SelectEnvironmentMenu, () => ui.OnEnvironmentSelected (2));

		ui._SelectLevelMenu = Menu ("SelectLevelMenu", canvas, false);
		GameObject scroll = Make ("Scroll", ui._SelectLevelMenu);
		scroll.AddComponent<ScrollRect> ();
		GameObject levels = Make ("Levels", scroll);
		GameObject[] panels = { Make ("Environment1", levels), Make ("Environment2", levels) };
		for (int e = 1; e <= panels.Length; e++) {
			LevelGenerator generator = panels [e - 1].AddComponent<LevelGenerator> ();
			Set (generator, "levelPrefab", levelPrefab);
			Set (generator, "levelsGrid", panels [e - 1].transform);
			Set (generator, "environmentId", e);
		}
		Set (levels.AddComponent<EnvironmentBasedLevels> (), "environmentLevels", panels);

		ui._LevelDetailsMenu = Menu ("LevelDetailsMenu", canvas, false);
		ui.GameDescriptionText = Label ("Description", ui._LevelDetailsMenu, "");
		Tappable ("OK", ui._LevelDetailsMenu, ui.OnLevelDescriptionOKClick);

		ads.SetActive (true);
		rate.SetActive (true);
		canvas.SetActive (true);
	}

	static void BuildLevel ()
	{
		GameObject manager = Root ("GameManager"), hud = Root ("HUD"), camera = Root ("Main Camera");
		manager.AddComponent<GameManager> ();
		GameUI ui = hud.AddComponent<GameUI> ();
		ui.kills = Label ("Kills", hud, "");
		ui.score = Label ("Score", hud, "");
		ui.armour = Label ("Armour", hud, "");
		ui.bullets = Label ("Bullets", hud, "");
		Tappable ("Shoot", hud, ui.OnShoot);
		Tappable ("Weapon", hud, ui.OnSwitchWeapon);
		Tappable ("Camera", hud, ui.OnSwitchCamera);
		camera.AddComponent<Camera> ();
		camera.AddComponent<FlightView> ();
		manager.SetActive (true);
		hud.SetActive (true);
		camera.SetActive (true);
	}

	/// <summary>The prefabs live under an inactive root that survives scene loads.</summary>
	static void MakePrefabs ()
	{
		// Because this root is inactive, its hierarchy never appears in Active, Find or Print, and
		// its behaviours get no Awake or Start. Copies placed in an active hierarchy do get those
		// messages, since cloning resets the flags.
		prefabs = new GameObject ("Prefabs");
		prefabs.SetActive (false);
		Object.DontDestroyOnLoad (prefabs);
		levelPrefab = Make ("Level", prefabs);
		levelPrefab.AddComponent<Button> ();
		Level level = levelPrefab.AddComponent<Level> ();
		level.levelNumber = 1;
		level.unlockedColor = new Color (1, 0.8f, 0, 1);
		Label ("Label", levelPrefab, "");
		Make ("Lock", levelPrefab);
		Make ("Stars", levelPrefab).AddComponent<Image> ();
		jets = new GameObject[5];
		for (int i = 0; i < jets.Length; i++) {
			GameObject jet = jets [i] = Make ("Jet" + (i + 1), prefabs);
			jet.AddComponent<PlayerController> ();
			jet.AddComponent<DamageManager> ();
			jet.AddComponent<PlayerDead> ();
			// Each jet gets two launchers: Cannon with 5 rounds and a 2 s reload, and Missiles
			// with 2 rounds and a 3 s reload.
			jet.AddComponent<WeaponController> ().WeaponLists = new WeaponLauncher[] { Weapon ("Cannon", jet, 5, 2), Weapon ("Missiles", jet, 2, 3) };
		}
	}

	static WeaponLauncher Weapon (string name, GameObject jet, int rounds, float reloadTime)
	{
		WeaponLauncher weapon = Make (name, jet).AddComponent<WeaponLauncher> ();
		// Magazines start full. With 0.1 s frames, an emptied cannon loses 0.1 / 2 = 0.05 of its
		// reload each frame, so it refills after about 20 frames, roughly wait 2.
		weapon.Ammo = weapon.AmmoMax = rounds;
		weapon.ReloadTime = reloadTime;
		return weapon;
	}

	/// <summary>A scene root, built inactive and activated once its fields are filled.</summary>
	static GameObject Root (string name)
	{
		GameObject root = new GameObject (name);
		root.SetActive (false);
		return root;
	}

	static GameObject Make (string name, GameObject parent)
	{
		GameObject go = new GameObject (name);
		// Setting the parent takes the object off the root list and refreshes its messages under
		// the new parent.
		go.transform.parent = parent.transform;
		return go;
	}

	static GameObject Menu (string name, GameObject canvas, bool active)
	{
		GameObject menu = Make (name, canvas);
		menu.SetActive (active);
		return menu;
	}

	static GameObject Tappable (string name, GameObject parent, Action onTap)
	{
		GameObject go = Make (name, parent);
		go.AddComponent<Button> ().onClick.AddListener (onTap);
		return go;
	}

	static Text Label (string name, GameObject parent, string text)
	{
		Text label = Make (name, parent).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	/// <summary>An inspector value of a private serialized field.</summary>
	static void Set (object target, string field, object value)
	{
		// Only non-public instance fields declared on the target's own type are found. A wrong
		// name gives a null field and a NullReferenceException, and a value of the wrong type
		// makes SetValue throw.
		target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue (target, value);
	}
}
