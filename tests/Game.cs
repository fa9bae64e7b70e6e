using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The scene as the program starts it, on saved data that each test makes.</summary>
public static class Game {
	public static void Load(params string[] prefs) {
		PlayerPrefs.DeleteAll();
		for (int i = 0; i < prefs.Length; i += 2) {
			PlayerPrefs.SetString(prefs[i], prefs[i + 1]);
		}
		Scene.Load();
		Player.Step();
	}

	public static void Wait(float seconds) {
		Program.Run("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	public static T Find<T>(string name) {
		return GameObject.Find(name).GetComponent<T>();
	}
}
