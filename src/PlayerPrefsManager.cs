using UnityEngine;

/// <summary>
/// The player's saved data, kept in PlayerPrefs: ball 1 is owned and current at first, arrow 0 is
/// current and seen, and music and sound effects are on.
/// </summary>
public static class PlayerPrefsManager {
	private static string arrowValue;

	public static int MaxDistance {
		get { return PlayerPrefs.GetInt("MaxDistance"); }
	}

	public static Vector3 GetMaxDistancePos() {
		return new Vector3(PlayerPrefs.GetFloat("MaxDistancePosX"), PlayerPrefs.GetFloat("MaxDistancePosY"), PlayerPrefs.GetFloat("MaxDistancePosZ"));
	}

	public static long Gold {
		get { return long.Parse(PlayerPrefs.GetString("Gold", "0")); }
	}

	public static bool IsBGMOn {
		get { return PlayerPrefs.GetInt("IsBGMOn", 1) == 1; }
		set { PlayerPrefs.SetInt("IsBGMOn", value ? 1 : 0); }
	}

	public static bool IsSounEffectOn {
		get { return PlayerPrefs.GetInt("IsSounEffectOn", 1) == 1; }
		set { PlayerPrefs.SetInt("IsSounEffectOn", value ? 1 : 0); }
	}

	public static int CurBall {
		get { return PlayerPrefs.GetInt("CurBall", 1); }
		set { PlayerPrefs.SetInt("CurBall", value); }
	}

	public static bool GetHasBall(int id) {
		return PlayerPrefs.GetInt("HasBall_" + id, id == 1 ? 1 : 0) == 1;
	}

	public static void SetHasBall(int id, bool hasBall) {
		PlayerPrefs.SetInt("HasBall_" + id, hasBall ? 1 : 0);
	}

	/// <summary>The highest owned ball.</summary>
	public static int GetBallMaxID() {
		for (int id = UI_Ball.BallCount; id > 1; id--) {
			if (GetHasBall(id)) {
				return id;
			}
		}
		return 1;
	}

	public static bool HasLastBallClick {
		get { return PlayerPrefs.GetInt("HasLastBallClick") == 1; }
		set { PlayerPrefs.SetInt("HasLastBallClick", value ? 1 : 0); }
	}

	/// <summary>
	/// Loads the arrows' seen marks: character i is '1' once arrow i has been picked.
	/// </summary>
	public static string GetArrowValue() {
		arrowValue = PlayerPrefs.GetString("ArrowValue", "1");
		return arrowValue;
	}

	public static bool IsNewArrow(int index) {
		return index >= arrowValue.Length || arrowValue[index] != '1';
	}

	public static void SetArrowValue(int index) {
		char[] marks = arrowValue.PadRight(index + 1, '0').ToCharArray();
		marks[index] = '1';
		arrowValue = new string(marks);
		PlayerPrefs.SetString("ArrowValue", arrowValue);
	}

	public static int GetCurArrow() {
		return PlayerPrefs.GetInt("CurArrow");
	}

	public static void SetCurArrow(int index) {
		PlayerPrefs.SetInt("CurArrow", index);
	}
}
