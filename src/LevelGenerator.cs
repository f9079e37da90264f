/*
 * Builds numberOfLevels level buttons under levelsGrid at Start, naming and labelling them 1 to
 * numberOfLevels and passing each number with this environmentId to Level.SetUpLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelGenerator : MonoBehaviour {
	[SerializeField] private	GameObject		levelPrefab;
	[SerializeField] private	Transform		levelsGrid;
	[SerializeField] private	int				environmentId;
	[SerializeField] private	int				numberOfLevels = 10;

	void Start () {
		GameObject current = null;
		for (int x = 0; x < numberOfLevels; x++) {
			current = Instantiate(levelPrefab,levelsGrid) as GameObject;
			current.transform.name = (x + 1).ToString();
			current.GetComponentInChildren <Text>().text = (x + 1).ToString();
			current.GetComponent<Level>().SetUpLevel(x + 1, environmentId);
			// Resets the scale to one after the instance is parented under the grid.
			current.transform.localScale = Vector3.one;
		}
	}
}
