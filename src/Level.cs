/*
 * A level button that reads its stars and unlock state from PlayerPrefs and its kill count, time
 * and description from a text resource named after the level number.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour {
	public int			levelNumber;
	public int			starGetting;
	public bool			isUnlocked;
	public int			time;
	public int			KillCount;
	public string		description;

	public Color		unlockedColor;
	private int			environmentId;

	public void OnEnable() {
		SetUpLevel();
	}

	public void SetUpLevel(int pLevelNumber = 0, int pEnvironmentId = 0) {
		// Zero keeps the current value, so the call from OnEnable reuses what LevelGenerator set.
		if (pLevelNumber != 0) {levelNumber = pLevelNumber; }
		if (pEnvironmentId != 0) {environmentId = pEnvironmentId; }
		// Stars, 0 to 3, are stored per environment and level, e.g. key "Level2_5"; 2 stars fill
		// the third child's image to two thirds.
		starGetting = PlayerPrefs.GetInt("Level"+environmentId+"_"+levelNumber,0);
		transform.GetChild(2).GetComponent<Image>().fillAmount = ((float)starGetting) / 3;
		TextAsset levelData = Resources.Load<TextAsset>(levelNumber.ToString());
		// The resource needs at least three newline-separated lines: kill count, time,
		// description.
		string[] data = levelData.text.Split(new string[]{"\n"}, System.StringSplitOptions.None);
		KillCount = int.Parse(data[0]);
		time = int.Parse(data[1]);
		description = data[2];
		// Levels up to the "LevelsUnlocked" count for this environment, default 1, are playable.
		if (levelNumber <= PlayerPrefs.GetInt("LevelsUnlocked"+environmentId,1)) {
			isUnlocked = true;
			transform.GetChild(0).GetComponent <Text>().color = unlockedColor;
			GetComponent<Button>().interactable = true;
		} else {
			GetComponent<Button>().interactable = false;
		}
		// Clearing first keeps repeated setup calls from stacking click handlers.
		GetComponent<Button>().onClick.RemoveAllListeners();
		GetComponent<Button>().onClick.AddListener(()=> UIManager.Instance.OnLevelClick(this));
	}
}
