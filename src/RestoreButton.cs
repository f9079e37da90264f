/*
 * Hides its own GameObject as soon as it wakes.
 */
using UnityEngine;

public class RestoreButton : MonoBehaviour {

	void Awake () {
		gameObject.SetActive (false);
	}
}
