using UnityEngine;

public static class QualityManager {
	/// <summary>
	/// The player's quality setting, kept in PlayerPrefs and on by default. Off means three road
	/// segments, no road points, no best flag and no sound.
	/// </summary>
	public static bool WillShowFx {
		get { return PlayerPrefs.GetInt("Quality", 1) == 1; }
	}
}
