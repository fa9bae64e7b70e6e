using UnityEngine;

/// <summary>
/// The missions' counts, kept in PlayerPrefs, and the mission button's reminder.
/// </summary>
public class MissionManager {
	public void UpdateMissionValue(GameDefine.MISSIONTYPE type, int value) {
		string key = "Mission_" + type;
		PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + value);
	}

	public void UpdateMissionReminder(GameDefine.MISSIONTYPE type) {
		NGUITools.SetActive(MonoSingleton<UIManager>.Instance.ui_mission.reminder, true);
	}
}
