using UnityEngine;

/// <summary>
/// The upgrade panel: it slides out while the ball picker is open, and back after.
/// </summary>
public class UI_Upgrade : UI_Normal {
	public TweenPosition posAnima;

	public override UIManager.UIType uiType {
		get { return UIManager.UIType.Upgrade; }
	}

	protected override void Init() {
		posAnima.ResetToBeginning();
	}

	public void SetPanelHide() {
		posAnima.ResetToBeginning();
		posAnima.PlayForward();
	}

	public void SetPanelShow() {
		posAnima.PlayReverse();
	}
}
