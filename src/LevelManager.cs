using UnityEngine;

public class LevelManager : MonoBehaviour {
	public GameObject[] Levels;

	void Awake () {
		// Only the chosen level's root is shown.
		for (int i = 0; i < Levels.Length; i++) {
			Levels [i].SetActive (i == Preferences.Instance.Level - 1);
		}
	}
}
