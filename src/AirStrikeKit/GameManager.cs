/*
 * Tracks score and kills for one level and, through the shared UIManager instance, ends it as a
 * win once the level's kill count is reached or as a loss when GameOver is called. Both endings
 * add the score to the stored coin balance, show the matching panel, refresh the cash display and
 * deactivate the player object. A win also stores a star rating and advances the unlocked-level
 * count for the selected environment.
 */
using UnityEngine;

namespace AirStrikeKit
{
    public class GameManager : MonoBehaviour
    {

        public int Score;
        public int Killed;
        public WELBELIXWeaponSystem.DamageManager player;
        /// <summary>
        /// Copied from the level's time limit at Start and read again when LevelComplete rates the
        /// level.
        /// </summary>
        int timer;
        void Start()
        {
            Score = 0;
            Killed = 0;
            timer = UIManager.Instance.currentLevel.time;
            UIManager.Instance.HideLoading();
            UIManager.Instance.ShowDescription();
        }


        public void AddScore(int score)
        {
            Score += score;
            Killed++;
            if (Killed >= UIManager.Instance.currentLevel.KillCount)
            {
                // Cancelling first means kills past the target restart the two-second delay
                // instead of queuing a second LevelComplete.
                CancelInvoke("LevelComplete");
                Invoke("LevelComplete", 2);
            }
        }
        public void LevelComplete()
        {
            // Coins default to 100 when nothing is stored yet.
            PlayerPrefs.SetInt("_Coins", PlayerPrefs.GetInt("_Coins", 100) + Score);
            player = UIManager.Instance.GoJet.GetComponent<WELBELIXWeaponSystem.DamageManager>();
            float starFactor = timer / UIManager.Instance.currentLevel.time * 100 + player.HP;
            starFactor = player.HP;
            // Stars come from remaining HP alone: for example 75 HP passes the 60 check and stores
            // 2, and below 30 nothing is written.
            if (starFactor >= 90)
            {
                PlayerPrefs.SetInt("Level" + PlayerPrefs.GetInt("_selectedEnv",1)+ "_" + UIManager.Instance.currentLevel.levelNumber, 3);
            }
            else if (starFactor >= 60)
            {
                PlayerPrefs.SetInt("Level" + PlayerPrefs.GetInt("_selectedEnv", 1) + "_" + UIManager.Instance.currentLevel.levelNumber, 2);
            }
            else if (starFactor >= 30)
            {
                PlayerPrefs.SetInt("Level" + PlayerPrefs.GetInt("_selectedEnv", 1) + "_" + UIManager.Instance.currentLevel.levelNumber, 1);
            }

            // The unlock count defaults to 1 and only grows: finishing level 3 with 3 unlocked
            // stores 4, while replaying level 1 leaves it unchanged.
            if (PlayerPrefs.GetInt("LevelsUnlocked" + PlayerPrefs.GetInt("_selectedEnv", 1), 1) <=
                UIManager.Instance.currentLevel.levelNumber )
            {
                PlayerPrefs.SetInt("LevelsUnlocked" + PlayerPrefs.GetInt("_selectedEnv", 1),
                    UIManager.Instance.currentLevel.levelNumber +1);
            }
            UIManager.Instance.ShowLevelComplete();
            UIManager.Instance.OnCashUpdate();
            var _player = FindObjectOfType<PlayerController>();
            if (_player != null)
            {
                _player.gameObject.SetActive(false);
            }
            else
            {
                Debug.Log("NUL ;(");
            }
        }
        public void GameOver()
        {
            Invoke("ShowGameOver", 3);
        }
        void ShowGameOver()
        {
            PlayerPrefs.SetInt("_Coins", PlayerPrefs.GetInt("_Coins", 100) + Score);
            UIManager.Instance.ShowGameOver();
            UIManager.Instance.OnCashUpdate();
            var _player = FindObjectOfType<PlayerController>();
            if (_player != null)
            {
                _player.gameObject.SetActive(false);
            }
            else
            {
                Debug.Log("NUL ;(");
            }
        }
    }

}
