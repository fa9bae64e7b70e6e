using UnityEngine;

/// <summary>
/// The menu's buttons, shown while the ball picker is open; its credits button opens the credits.
/// </summary>
public class UI_Menu : UI_Normal {
	public GameObject menuButtons;

	public GameObject creditsButton;

	public UI_Credits ui_Credits;

	public override UIManager.UIType uiType {
		get { return UIManager.UIType.Menu; }
	}

	protected override void Init() {
		UIEventListener.Get(creditsButton).RegisterButtonMethod(ui_Credits.PopupShow, uiType, true);
	}

	public void SetMenuEnabled() {
		NGUITools.SetActive(menuButtons, true);
	}

	public void SetMenuDisabled() {
		NGUITools.SetActive(menuButtons, false);
	}
}
