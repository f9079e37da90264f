/*
 * Binds a float preference, default 0.5, either to a UI Slider or to an AudioSource volume. In
 * slider mode each change is saved; in audio mode the volume is set in Awake and re-read every
 * frame, so slider changes reach sources sharing the same prefsName right away.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderPrefs : MonoBehaviour {

	public string		prefsName;
	public bool			isSlider;

	void OnEnable () {
		if (isSlider) {
			GetComponent<Slider> ().value = PlayerPrefs.GetFloat (prefsName, 0.5f);
			GetComponent<Slider> ().onValueChanged.AddListener (SetValue);
		}
	}

	void Update () {
		if (!isSlider) {
			GetComponent<AudioSource> ().volume = PlayerPrefs.GetFloat (prefsName, 0.5f);
		}
	}

	void Awake () {
		if (!isSlider) {
			GetComponent<AudioSource> ().volume = PlayerPrefs.GetFloat (prefsName, 0.5f);
		}
	}

	private void SetValue (float value) {
		PlayerPrefs.SetFloat (prefsName, GetComponent<Slider> ().value);
	}
}
