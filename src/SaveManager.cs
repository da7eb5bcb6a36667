using UnityEngine;

/// <summary>
/// Saved settings the panels read: the audio switch (1 on, the default) and the revive count.
/// </summary>
public static class SaveManager {
	
	public static int audioEnabled {
		get { return PlayerPrefs.GetInt("audioEnabled", 1); }
	}
	
	public static int revive {
		get { return PlayerPrefs.GetInt("revive"); }
	}
}
