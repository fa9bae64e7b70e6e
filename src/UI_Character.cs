using UnityEngine;

/// <summary>
/// The character button: it slides out while the ball picker is open, and back after.
/// </summary>
public class UI_Character : UI_Normal {
	public TweenPosition posAnima;

	public override UIManager.UIType uiType {
		get { return UIManager.UIType.Character; }
	}

	protected override void Init() {
		posAnima.ResetToBeginning();
	}

	public void CharacterBtnHide() {
		posAnima.ResetToBeginning();
		posAnima.PlayForward();
	}

	public void CharacterBtnShow() {
		posAnima.PlayReverse();
	}
}
