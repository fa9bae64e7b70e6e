using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI root's manager: the panels, the stack of back-key listeners, and hiding the other panels
/// while a popup is up.
/// </summary>
public class UIManager : MonoSingleton<UIManager> {
	public enum UIType {
		Ball,
		Credits,
		Upgrade,
		Mission,
		Character,
		Arrow,
		Menu
	}

	public UI_Upgrade ui_Upgrade;

	public UI_Mission ui_mission;

	public UI_Character ui_character;

	public UI_Arrow ui_arrow;

	public UI_Menu ui_Menu;

	public UI_Ball ui_Ball;

	public GameObject lightObj;

	public bool isBackListnerEnabled = true;

	private List<UIEventListener.VoidDelegate> backListners = new List<UIEventListener.VoidDelegate>();

	private List<GameObject> disabledPanels = new List<GameObject>();

	private UI_Base[] panels;

	protected override void Init() {
		panels = gameObject.GetComponentsInChildren<UI_Base>(true);
	}

	private void Update() {
		// The back key answers the newest listener only.
		if (Input.GetKeyDown(KeyCode.Escape) && isBackListnerEnabled && backListners.Count > 0) {
			backListners[backListners.Count - 1](gameObject);
		}
	}

	public void PushBackListner(UIEventListener.VoidDelegate listner) {
		backListners.Add(listner);
	}

	public void RemoveTopBackListner() {
		if (backListners.Count > 0) {
			backListners.RemoveAt(backListners.Count - 1);
		}
	}

	public void ShowPopupDisabledOtherPanel(UIType type) {
		for (int i = 0; i < panels.Length; i++) {
			if (panels[i].uiType != type && panels[i].gameObject.activeSelf) {
				disabledPanels.Add(panels[i].gameObject);
				UnityVersionUtil.SetActiveRecursive(panels[i].gameObject, false);
			}
		}
	}

	public void HidePopupEnabledOtherPanel() {
		for (int i = 0; i < disabledPanels.Count; i++) {
			UnityVersionUtil.SetActiveRecursive(disabledPanels[i], true);
		}
		disabledPanels.Clear();
	}

	public void ShowLightObj() {
		NGUITools.SetActive(lightObj, true);
	}

	public void HideLightObj() {
		NGUITools.SetActive(lightObj, false);
	}

	/// <summary>A UI object's place as a fraction of the screen, (0, 0) bottom left.</summary>
	public Vector3 ChangeUIPosToViewPos(Transform uiTrans) {
		Vector3 pos = transform.InverseTransformPoint(uiTrans.position);
		return new Vector3(pos.x / Screen.width + 0.5f, pos.y / Screen.height + 0.5f, 0f);
	}
}

public static class UIEventListenerExtension {
	private const float PRESS_SCALE = 0.9f;

	/// <summary>
	/// The handler runs on click, with the button sound; isPressScale shrinks the button while it is
	/// pressed.
	/// </summary>
	public static void RegisterButtonMethod(this UIEventListener listener, UIEventListener.VoidDelegate method, UIManager.UIType type, bool isPressScale) {
		listener.onClick = delegate (GameObject button) {
			MonoSingleton<SoundManager>.Instance.PlayButtonEffect();
			method(button);
		};
		if (isPressScale) {
			listener.onPress += OnPressScale;
		}
	}

	private static void OnPressScale(GameObject button, bool isPressed) {
		Transform tra = button.transform;
		if (isPressed) {
			tra.localScale = tra.localScale * PRESS_SCALE;
		} else {
			tra.localScale = UIEventListener.Get(button).isNormalScale ? Vector3.one : tra.localScale / PRESS_SCALE;
		}
	}
}
