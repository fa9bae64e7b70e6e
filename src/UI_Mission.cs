using UnityEngine;

/// <summary>
/// The mission button with its reminder: it slides out while the ball picker is open, and back after.
/// </summary>
public class UI_Mission : UI_Normal {
	public TweenPosition posAnima;

	public GameObject reminder;

	public override UIManager.UIType uiType {
		get { return UIManager.UIType.Mission; }
	}

	protected override void Init() {
		posAnima.ResetToBeginning();
	}

	public void MissionBtnHide() {
		posAnima.ResetToBeginning();
		posAnima.PlayForward();
	}

	public void MissionBtnShow() {
		posAnima.PlayReverse();
	}
}
