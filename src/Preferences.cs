using UnityEngine;

/// <summary>
/// The saved progress: the chosen level and the highest unlocked one, kept in PlayerPrefs. Both are 1
/// until something is saved.
/// </summary>
public class Preferences {
	static Preferences instance;

	public static Preferences Instance {
		get {
			if (instance == null) {
				instance = new Preferences ();
			}
			return instance;
		}
	}

	public int Level {
		get { return PlayerPrefs.GetInt ("Level", 1); }
		set { PlayerPrefs.SetInt ("Level", value); }
	}

	public int LevelUnlock {
		get { return PlayerPrefs.GetInt ("LevelUnlock", 1); }
		set { PlayerPrefs.SetInt ("LevelUnlock", value); }
	}
}
