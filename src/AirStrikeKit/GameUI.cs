/*
 * Updates the HUD text on each GUI pass from the GameManager and the player's damage and weapon
 * components, and forwards button presses to the PlayerController. The player and its weapon
 * controller are looked up lazily inside OnGUI, so they are filled in on the first pass where a
 * PlayerController exists; until then the HUD is not updated.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AirStrikeKit
{
    public class GameUI : MonoBehaviour
    {

        public Text score;
        public Text kills;
        public Text armour;
        public Text bullets;
        public GUISkin skin;
        public Texture2D Logo;
        public int Mode = 0;
        GameManager game;
        PlayerController play;
        WELBELIXWeaponSystem.WeaponController weapon;
        void Start()
        {
            game = (GameManager)FindObjectOfType(typeof(GameManager));
        }
        /// <summary>
        /// Relies on OnGUI having found the player beforehand, as do the other two forwarding
        /// methods.
        /// </summary>
        public void OnShoot()
        {
            play.OnShoot();
        }
        public void OnSwitchWeapon()
        {
            play.SwitchWeapon();
        }
        public void OnSwitchCamera()
        {
            play.SwitchCamera();
        }
        public void OnGUI()
        {
            if (skin)
            {
                GUI.skin = skin;
            }


            switch (Mode)
            {
                case 0:
                    if (play)
                    {
                        play.Active=true;
                        kills.text = "Kills : " + game.Killed;
                        score.text = "Score : " + game.Score;
                        armour.text ="ARMOR : "+ play.GetComponent<WELBELIXWeaponSystem.DamageManager>().HP;
                        // An empty magazine with a positive ReloadingProcess shows reload
                        // progress, so a process of 0.25 displays Reloading 75%. Weapons with
                        // infinite ammo never change the bullets text.
                        if (weapon.WeaponLists[weapon.CurrentWeapon].Ammo <= 0 && weapon.WeaponLists[weapon.CurrentWeapon].ReloadingProcess > 0)
                        {
                            if (!weapon.WeaponLists[weapon.CurrentWeapon].InfinityAmmo)
                            {
                                bullets.text = "Reloading " + Mathf.Floor((1.0f - (weapon.WeaponLists[weapon.CurrentWeapon].ReloadingProcess)) * 100.0f) + "%";
                            }
                        }
                        else
                        {
                            if (!weapon.WeaponLists[weapon.CurrentWeapon].InfinityAmmo)
                            {
                                bullets.text = weapon.WeaponLists[weapon.CurrentWeapon].Ammo + "";
                            }
                        }

                    }
                    else
                    {
                        // Searched on every GUI pass until found, and the HUD starts updating on
                        // the pass after that.
                        play = (PlayerController)FindObjectOfType(typeof(PlayerController));
                        if (play)
                        {
                            weapon = play.GetComponent<WELBELIXWeaponSystem.WeaponController>();
                        }
                    }
                    break;
            }

        }
    }
}
