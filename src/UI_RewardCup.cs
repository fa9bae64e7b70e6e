using UnityEngine;

/// <summary>
/// The cup over the ball picker, with the level that a forced unlock reached.
/// </summary>
public class UI_RewardCup : MonoBehaviour {
	public UILabel levelLabel;

	public void RewardCupShow() {
		NGUITools.SetActive(gameObject, true);
	}

	public void RewardCupHide() {
		NGUITools.SetActive(gameObject, false);
	}

	public void LevelUp(int id) {
		levelLabel.text = "Level " + id;
	}

	/// <summary>The unlock is done: the ball picker takes input again.</summary>
	public void OnPosTweenFinished() {
		MonoSingleton<UIManager>.Instance.ui_Ball.SetForeUnLockState();
	}
}
