using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelection : MonoBehaviour {

	public static void startDialog () {
		Handheld.StartActivityIndicator ();
	}

	public void btn_Level (int level) {
		// A level above the highest unlocked one is locked and does nothing.
		if (level > Preferences.Instance.LevelUnlock) {
			return;
		}
		Preferences.Instance.Level = level;
		SceneManager.LoadScene ("LoadingScene");
	}
}
