/*
 * Shows only the level panel for the environment stored in "_selectedEnv" (1-based, default 1) and
 * makes it the parent ScrollRect's content; a stored 2 activates element 1 and hides all others.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnvironmentBasedLevels : MonoBehaviour {
    [SerializeField] private GameObject[] environmentLevels;

    void OnEnable() {
        for (int i = 0; i < environmentLevels.Length; i++) {
            if (i == PlayerPrefs.GetInt("_selectedEnv", 1) - 1) {
                environmentLevels[i].SetActive(true);
                GetComponentInParent<ScrollRect>().content = environmentLevels[i].GetComponent<RectTransform>();
            } else {
                environmentLevels[i].SetActive(false);
            }
        }
    }
}
