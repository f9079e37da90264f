using UnityEngine;
#if UNITY_IOS
#endif
using TheNextFlow.UnityPlugins;
public class RateUs : MonoBehaviour {

    [SerializeField]
    private string iOSAppID = string.Empty;
    [SerializeField]
    private string androidAppID = string.Empty;

    [HideInInspector]
    public int gameplayNumber;

    private static RateUs _instance;
    public static RateUs SharedInstance { get { return _instance; } }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    public void ShowRateUs()
    {
        if (PlayerPrefs.GetInt("Rated", 0) == 1)
            return;

        MobileNativePopups.OpenAlertDialog("Like the Game?", "If you enjoy playing the game, would you mind taking a moment to rate it, this will not take more than a minute.\nThanks for your support!",
            "Sure!", "No, Thanks. Not this time!", () =>
            {
                string url = "market://details?id=" + androidAppID;
                Application.OpenURL(url);
                PlayerPrefs.SetInt("Rated", 1);
                PlayerPrefs.Save();
            },
            () =>
            {
                Debug.Log("User Tapped Cancel Rate App!!!");
            });
    }
}
