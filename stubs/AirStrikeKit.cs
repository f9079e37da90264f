// Stand-in for the flight-and-weapons kit (AirStrikeKit, WELBELIXWeaponSystem). Flight, AI and
// rendering are not rebuilt: only the shots, reloads, camera views and damage that the scripts read.
using UnityEngine;

namespace AirStrikeKit
{
	public class PlayerController : MonoBehaviour
	{
		public bool Active;
		public string[] CameraViews = { "Chase", "Cockpit" };
		int cameraView;

		public void OnShoot ()
		{
			WELBELIXWeaponSystem.WeaponController weapon = GetComponent<WELBELIXWeaponSystem.WeaponController> ();
			weapon.WeaponLists [weapon.CurrentWeapon].Shoot ();
		}

		public void SwitchWeapon ()
		{
			WELBELIXWeaponSystem.WeaponController weapon = GetComponent<WELBELIXWeaponSystem.WeaponController> ();
			weapon.CurrentWeapon = (weapon.CurrentWeapon + 1) % weapon.WeaponLists.Length;
		}

		public void SwitchCamera ()
		{
			cameraView = (cameraView + 1) % CameraViews.Length;
			Debug.Log ("Camera view: " + CameraViews [cameraView]);
		}
	}

	public class FlightView : MonoBehaviour { public GameObject Target; }

	/// <summary>Told once when its jet's HP runs out.</summary>
	public class FlightOnDead : MonoBehaviour { public virtual void OnDead () { } }
}

namespace WELBELIXWeaponSystem
{
	public class WeaponController : MonoBehaviour
	{
		public WeaponLauncher[] WeaponLists;
		public int CurrentWeapon;
	}

	/// <summary>One weapon: a shot uses a round; an empty magazine refills after ReloadTime.</summary>
	public class WeaponLauncher : MonoBehaviour
	{
		public int Ammo, AmmoMax;
		public bool InfinityAmmo;
		public float ReloadTime;
		/// <summary>Runs from 1 down to 0 while reloading.</summary>
		public float ReloadingProcess;

		public void Shoot ()
		{
			if (InfinityAmmo || Ammo <= 0)
				return;
			Ammo--;
			if (Ammo == 0)
				ReloadingProcess = 1;
		}

		void Update ()
		{
			if (Ammo > 0 || InfinityAmmo)
				return;
			ReloadingProcess -= Time.deltaTime / ReloadTime;
			if (ReloadingProcess <= 0) {
				ReloadingProcess = 0;
				Ammo = AmmoMax;
			}
		}
	}

	public class DamageManager : MonoBehaviour
	{
		public int HP = 100;
		bool dead;

		public void ApplyDamage (int damage)
		{
			HP -= damage;
			if (HP <= 0 && !dead) {
				dead = true;
				GetComponent<AirStrikeKit.FlightOnDead> ().OnDead ();
			}
		}
	}
}
