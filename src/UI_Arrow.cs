using UnityEngine;

/// <summary>
/// The arrow button, which slides out with the other buttons, and the arrow picker that it opens: one
/// UIArrowItem for each entry of GameDefine.ArrowUnlocks. Picking an unlocked arrow makes it the
/// swing's arrow; tapping the popup's backdrop or the back key closes it.
/// </summary>
public class UI_Arrow : UI_Popup {
	public TweenPosition posAnima;

	public GameObject arrowButton;

	public GameObject popup;

	public UIGrid grid;

	private UIArrowItem[] items;

	public override UIManager.UIType uiType {
		get { return UIManager.UIType.Arrow; }
	}

	protected override void Init() {
		UIEventListener.Get(arrowButton).RegisterButtonMethod(PopupShow, uiType, true);
		UIEventListener.Get(popup).RegisterButtonMethod(PopupHide, uiType, false);
	}

	/// <summary>
	/// The items are made once every Awake has run, since they read the arrows' saved marks.
	/// </summary>
	private void Start() {
		GameObject prefab = ResourcesManager.GetPrefab("UIArrowItem");
		items = new UIArrowItem[GameDefine.ArrowUnlocks.Length];
		for (int i = 0; i < items.Length; i++) {
			Transform tra = (Instantiate(prefab) as GameObject).transform;
			tra.name = "ArrowItem_" + i;
			tra.parent = grid.transform;
			tra.localScale = Vector3.one;
			UIArrowItem item = tra.GetComponent<UIArrowItem>();
			item.Reset(i, OnItemClicked);
			UIEventListener.Get(tra.gameObject).onClick = delegate {
				item.OnClickItem();
			};
			items[i] = item;
		}
		grid.Reposition();
	}

	public override void PopupShow(GameObject button) {
		base.PopupShow(button);
		NGUITools.SetActive(popup, true);
		UpdateReminder();
	}

	public override void PopupHide(GameObject button) {
		base.PopupHide(button);
		NGUITools.SetActive(popup, false);
	}

	public void UpdateReminder() {
		for (int i = 0; i < items.Length; i++) {
			items[i].UpdateInfo();
		}
	}

	private void OnItemClicked(int index) {
		if (PlayerPrefsManager.GetBallMaxID() < GameDefine.ArrowUnlocks[index]) {
			return;
		}
		PlayerPrefsManager.SetCurArrow(index);
		MonoSingleton<SwingController>.Instance.ChangeArrow(index);
		for (int i = 0; i < items.Length; i++) {
			items[i].ChangeSelectBg(index);
		}
	}

	public void ArrowBtnHide() {
		posAnima.ResetToBeginning();
		posAnima.PlayForward();
	}

	public void ArrowBtnShow() {
		posAnima.PlayReverse();
	}
}
