/*
 * Shows the ball-selection popup: a scroll-view grid with one button per ball, built once in
 * Start, which opens and closes through OnGolfClicked and tweens the popup, the ball button and
 * the back button together. Selection state lives in PlayerPrefsManager (CurBall, GetHasBall,
 * HasLastBallClick), and ball IDs are 1-based, indexing the parallel arrays at ID - 1. UnlockBalls
 * runs a forced sequence: it opens the panel with input locked, and when popup_anima finishes,
 * OnUnlockPanelShowDone grants the ball, selects it and plays fireworks. SetForeUnLockState then
 * releases the lock and arms a five-second automatic close, which Update polls.
 */
using UnityEngine;

public class UI_Ball : UI_Popup
{
    private const float BALL_UI_RATIO = 1f;

    /// <summary>
    /// Buttons per grid row, used to turn a ball ID into a row index for scrolling.
    /// </summary>
    private const int COUNT_EACH_LINE = 4;

    private const float BACK_BOARD_WIDTH = 370f;

    private const float POPCHANGE_TIME = 0.3f;

    private const float SCROLL_VIEW_MIN_Y = 0f;

    /// <summary>
    /// Scroll-view local Y that corresponds to the last row; row 0 maps to SCROLL_VIEW_MIN_Y.
    /// </summary>
    private const float SCROLL_VIEW_MAX_Y = 1387f;

    public UISprite golfSprite;

    public UISprite golfback;

    public GameObject clipPanelObj;

    public GameObject backButton;

    /// <summary>
    /// While set, OnGolfClicked and OnGolfButtonClicked ignore input. UnlockBalls sets it and
    /// SetForeUnLockState clears it.
    /// </summary>
    public bool isForceLockState;

    /// <summary>
    /// Arms the five-second auto-close in UpdateAutoBack. Any manual toggle or new selection clears
    /// it.
    /// </summary>
    private bool isForceBackFlag;

    private float BackTime;

    public Transform gridTrans;

    public UI_RewardCup ui_RewardCup;

    public TweenPosition BallPosAnima;

    public TweenPosition BackPosAnima;

    public UIScrollBar scrollbar;

    /// <summary>
    /// Tracks whether the panel is open, so that OnGolfClicked knows which way to toggle.
    /// </summary>
    private bool isShowPopup;

    public Transform popup_Parent;

    public TweenPosition popup_anima;

    private int golfCounts;

    public UIScrollView scrollView;

    public UIDragScrollView dragScrollView;

    private UISprite[] golfSprites;

    private UISprite[] backSprites;

    private UISprite[] LockSprites;

    private UILabel[] LevelLable;

    private GameObject[] distanceLabelObjs;

    private TweenScale[] scaleTweens;

    /// <summary>
    /// Highest ball index the player owns. UpdateLockAll skips every index above it.
    /// </summary>
    private int MaxPlayerLevel;

    private int unlockID;

    /// <summary>
    /// Sizes every per-button array in GenerateButtons and caps IDs everywhere else, so changing it
    /// after Start would leave the arrays the wrong size.
    /// </summary>
    public static int BallCount = 56;

    /// <summary>
    /// Raised with the raw clicked ID whenever the selection changes, even when CurBall was capped
    /// to BallCount.
    /// </summary>
    public event Void_Int_Delegate OnBallChanged;

    public override UIManager.UIType uiType
    {
        get
        {
            return UIManager.UIType.Ball;
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Init()
    {
    }

    /// <summary>
    /// The order matters: the finish callback is hooked before any tween plays, and GenerateButtons
    /// sets golfCounts and the arrays that ShowPanel and SetScrollViewPos later read.
    /// </summary>
    private void Start()
    {
        InitTimer();
        RegisterEvent();
        GenerateButtons();
        ResetUI();
    }

    private void Update()
    {
        UpdateAutoBack();
    }

    private void RegisterEvent()
    {
        // The ball icon's parent, the back button and the backdrop's parent all call the same
        // toggle. Only the two icon parents use normal press scaling.
        UIEventListener listener = UIEventListener.Get(golfSprite.parent.gameObject);
        listener.RegisterButtonMethod(OnGolfClicked, UIManager.UIType.Ball, true);
        listener.isNormalScale = true;
        UIEventListener.Get(backButton).RegisterButtonMethod(OnGolfClicked, UIManager.UIType.Ball, false);
        listener = UIEventListener.Get(golfback.parent.gameObject);
        listener.RegisterButtonMethod(OnGolfClicked, UIManager.UIType.Ball, true);
        listener.isNormalScale = true;
    }

    public override void ResetUI()
    {
        NGUITools.SetActive(backButton, false);
    }

    private void InitTimer()
    {
        popup_anima.ResetToBeginning();
        isShowPopup = false;
        popup_anima.SetOnFinished(OnUnlockPanelShowDone);
    }

    /// <summary>
    /// Acts only when no unlock sequence is running and gameState is 0. It closes the panel if it
    /// is open and opens it at the current ball if it is closed.
    /// </summary>
    private void OnGolfClicked(GameObject button)
    {
        if (isForceLockState || GameController.gameState != 0)
        {
            return;
        }
        isForceBackFlag = false;
        if (isShowPopup)
        {
            ClosePanel(button);
        }
        else
        {
            ShowPanel(button, PlayerPrefsManager.CurBall);
        }
    }

    /// <summary>
    /// Reverses everything ShowPanel did. The panel's grid is deactivated later, in
    /// OnUnlockPanelShowDone, once the reversed popup tween finishes.
    /// </summary>
    private void ClosePanel(GameObject button)
    {
        isShowPopup = false;
        NGUITools.SetActive(backButton, false);
        MonoSingleton<UIManager>.Instance.ui_Upgrade.SetPanelShow();
        MonoSingleton<UIManager>.Instance.ShowLightObj();
        MonoSingleton<UIManager>.Instance.ui_mission.MissionBtnShow();
        MonoSingleton<UIManager>.Instance.ui_character.CharacterBtnShow();
        MonoSingleton<UIManager>.Instance.ui_arrow.ArrowBtnShow();
        // ShowPanel pushes OnGolfClicked as a back listener, so it is popped here. Internal calls
        // pass a non-null gameObject, so they pop it too.
        if (button != null)
        {
            MonoSingleton<UIManager>.Instance.RemoveTopBackListner();
        }
        MonoSingleton<UIManager>.Instance.ui_Menu.SetMenuDisabled();
        MonoSingleton<GameController>.Instance.camController.SetBallNormal();
        MonoSingleton<GameController>.Instance.ShowSwingAnima();
        popup_anima.PlayReverse();
        BallPosAnima.PlayReverse();
        BackPosAnima.PlayReverse();
        MonoSingleton<GameController>.Instance.ShowGuildUpgrad();
        MonoSingleton<GameController>.Instance.ReShowOffline();
    }

    /// <summary>
    /// Activates the grid before refreshing lock states and scrolling, so that the buttons exist in
    /// the active hierarchy when the view is positioned.
    /// </summary>
    private void ShowPanel(GameObject button, int ID)
    {
        UnityVersionUtil.SetActiveRecursive(gridTrans.gameObject, true);
        isShowPopup = true;
        NGUITools.SetActive(backButton, true);
        UpdateLockAll(ID);
        SetScrollViewPos(ID);
        MonoSingleton<UIManager>.Instance.ui_Upgrade.SetPanelHide();
        MonoSingleton<UIManager>.Instance.HideLightObj();
        MonoSingleton<UIManager>.Instance.ui_mission.MissionBtnHide();
        MonoSingleton<UIManager>.Instance.ui_character.CharacterBtnHide();
        MonoSingleton<UIManager>.Instance.ui_arrow.ArrowBtnHide();
        ui_RewardCup.RewardCupShow();
        MonoSingleton<UIManager>.Instance.PushBackListner(OnGolfClicked);
        MonoSingleton<UIManager>.Instance.ui_Menu.SetMenuEnabled();
        MonoSingleton<GameController>.Instance.camController.SetBallFeature();
        MonoSingleton<GameController>.Instance.HideSwingAnima(0.5f);
        popup_anima.PlayForward();
        BallPosAnima.PlayForward();
        BackPosAnima.PlayForward();
    }

    /// <summary>
    /// Restarts the ball-button tween from its start, then plays it forward. BallBtnShow only
    /// reverses it.
    /// </summary>
    public void BallBtnHide()
    {
        BallPosAnima.ResetToBeginning();
        BallPosAnima.PlayForward();
    }

    public void BallBtnShow()
    {
        BallPosAnima.PlayReverse();
    }

    /// <summary>
    /// Scrolls so the row holding ID is in view. IDs at or above BallCount are capped to BallCount
    /// first.
    /// </summary>
    private void SetScrollViewPos(int ID)
    {
        if (ID >= BallCount)
        {
            ID = BallCount;
        }
        // golfCounts must be at least 8 or the divisor is zero or negative.
        int row = (ID - 1) / COUNT_EACH_LINE;
        int lastRow = golfCounts / COUNT_EACH_LINE - 1;
        // Example with 56 balls: lastRow is 13, and ID 9 gives row 2. The target is Lerp(0, 1387,
        // 2/13) ≈ 213.4, minus the current local Y, which gives the relative move. ID 1 targets 0
        // and ID 56 targets 1387.
        float y = Mathf.Lerp(SCROLL_VIEW_MIN_Y, SCROLL_VIEW_MAX_Y, (float)row / lastRow) - scrollView.transform.localPosition.y;
        scrollView.MoveRelative(Vector3.up * y);
        // Keeps the scrollbar in step with the same row fraction used for the move.
        scrollbar.value = (float)row / lastRow;
    }

    /// <summary>
    /// Forwards presses and drags from each ball button to the drag-scroll component, so dragging
    /// over a button still scrolls the list.
    /// </summary>
    private void OnDragScrollViewPressed(GameObject button, bool isPressed)
    {
        dragScrollView.OnPress(isPressed);
    }

    private void OnDragScrollViewDragged(GameObject button, Vector2 delta)
    {
        dragScrollView.OnDrag(delta);
    }

    private void OnGolfButtonClicked(GameObject button)
    {
        if (!isForceLockState)
        {
            // Button names are built as GolfButton_ followed by a two-digit index, so
            // "GolfButton_07" parses to 7.
            int ID = int.Parse(button.name.Split('_')[1]);
            ClickButtonForID(ID);
        }
    }

    /// <summary>
    /// Ignores balls the player does not own. Clicking the ball that is already current toggles the
    /// panel closed instead of reselecting it.
    /// </summary>
    private void ClickButtonForID(int ID)
    {
        if (!PlayerPrefsManager.GetHasBall(ID))
        {
            return;
        }
        if (PlayerPrefsManager.CurBall != ID)
        {
            isForceBackFlag = false;
            SetBackSelected(PlayerPrefsManager.CurBall, false);
            SetBackSelected(ID, true);
            // Only an ID inside the arrays gets the scale pulse. A larger ID stores the capped
            // value BallCount as the current ball.
            if (ID <= BallCount)
            {
                scaleTweens[ID - 1].PlayFowardFromBeginning();
                PlayerPrefsManager.CurBall = ID;
            }
            else
            {
                PlayerPrefsManager.CurBall = BallCount;
            }
            OnBallChanged(ID);
        }
        else
        {
            OnGolfClicked(base.gameObject);
        }
    }

    /// <summary>
    /// Same as ClickButtonForID, except that once the last ball has been selected before
    /// (HasLastBallClick), an ID at or above BallCount closes the panel instead of selecting.
    /// </summary>
    private void ClickNewBallForID(int ID)
    {
        if (!PlayerPrefsManager.GetHasBall(ID))
        {
            return;
        }
        if (ID >= BallCount && PlayerPrefsManager.HasLastBallClick)
        {
            OnGolfClicked(base.gameObject);
        }
        else if (PlayerPrefsManager.CurBall != ID)
        {
            isForceBackFlag = false;
            SetBackSelected(PlayerPrefsManager.CurBall, false);
            SetBackSelected(ID, true);
            if (ID <= BallCount)
            {
                scaleTweens[ID - 1].PlayFowardFromBeginning();
                PlayerPrefsManager.CurBall = ID;
            }
            else
            {
                PlayerPrefsManager.CurBall = BallCount;
            }
            OnBallChanged(ID);
        }
        else
        {
            OnGolfClicked(base.gameObject);
        }
    }

    /// <summary>
    /// Enabled hides the lock icon and whitens the level label. Disabled shows the lock and tints
    /// the label. IDs above BallCount are capped.
    /// </summary>
    private void SetButtonState(int ID, bool enabled)
    {
        if (ID > BallCount)
        {
            ID = BallCount;
        }
        if (enabled)
        {
            NGUITools.SetActive(LockSprites[ID - 1].gameObject, false);
            LevelLable[ID - 1].color = Color.white;
            return;
        }
        NGUITools.SetActive(LockSprites[ID - 1].gameObject, true);
        LevelLable[ID - 1].color = new Color(1f, 0.95686275f, 0.23921569f, 1f);
    }

    /// <summary>
    /// Swaps the button background between the selected and normal sprites. Selecting the capped
    /// last ball also records HasLastBallClick, which ClickNewBallForID later reads.
    /// </summary>
    private void SetBackSelected(int ID, bool isSelected)
    {
        if (ID > BallCount)
        {
            ID = BallCount;
        }
        if (isSelected && ID == BallCount)
        {
            PlayerPrefsManager.HasLastBallClick = true;
        }
        if (isSelected)
        {
            backSprites[ID - 1].spriteName = "ball_select";
        }
        else if (ID <= MaxPlayerLevel)
        {
            backSprites[ID - 1].spriteName = "ball_bg";
        }
        else
        {
            backSprites[ID - 1].spriteName = "ball_bg";
        }
    }

    /// <summary>
    /// Walks the owned indices 1..MaxPlayerLevel, marking the current ball as selected and
    /// unlocking all the others, then resets the scroll position. The id argument is not read.
    /// </summary>
    private void UpdateLockAll(int id)
    {
        for (int i = 1; i <= BallCount; i++)
        {
            if (i > MaxPlayerLevel)
            {
                continue;
            }
            if (i == PlayerPrefsManager.CurBall)
            {
                if (i > BallCount)
                {
                    i = BallCount;
                }
                backSprites[i - 1].spriteName = "ball_select";
                NGUITools.SetActive(LockSprites[i - 1].gameObject, false);
                LevelLable[i - 1].color = Color.white;
            }
            else
            {
                SetButtonState(i, true);
            }
        }
        scrollView.ResetPosition();
    }

    /// <summary>
    /// Adds a fresh TweenColor to the ball icon on each call and fades it to white over half a
    /// second.
    /// </summary>
    private void ShowUnlockAlphaTween(int ID)
    {
        if (ID <= BallCount)
        {
            TweenColor tweenColor = golfSprites[ID - 1].gameObject.AddComponent<TweenColor>();
            tweenColor.duration = 0.5f;
            tweenColor.to = Color.white;
            tweenColor.PlayFowardFromBeginning();
        }
    }

    /// <summary>
    /// Instantiates one button per ball under the Grid child, wires its click, press and drag
    /// handlers, and caches its sprites, labels and tween into arrays indexed by ID - 1.
    /// </summary>
    private void GenerateButtons()
    {
        GameObject prefab = ResourcesManager.GetPrefab("GolfButton");
        golfCounts = BallCount;
        Transform grid = scrollView.transform.Find("Grid");
        golfSprites = new UISprite[golfCounts];
        backSprites = new UISprite[golfCounts];
        scaleTweens = new TweenScale[golfCounts];
        distanceLabelObjs = new GameObject[golfCounts];
        LockSprites = new UISprite[golfCounts];
        LevelLable = new UILabel[golfCounts];
        int curBall = PlayerPrefsManager.CurBall;
        for (int i = 1; i <= golfCounts; i++)
        {
            Transform button = (Instantiate(prefab) as GameObject).transform;
            button.name = $"GolfButton_{i:D2}";
            button.parent = grid;
            button.localScale = Vector3.one;
            button.localPosition = Vector3.zero;
            distanceLabelObjs[i - 1] = button.Find("Distance_Label").gameObject;
            distanceLabelObjs[i - 1].GetComponent<UILabel>().text = Singleton<DataCalManager>.Instance.GetName(i);
            UILabel levelLabel = button.Find("Level_Label").GetComponent<UILabel>();
            levelLabel.text = "Level " + i;
            LevelLable[i - 1] = levelLabel;
            UISprite iconSprite = button.Find("Golf_Sprite").GetComponent<UISprite>();
            BallData ballData = DataManager.GetBallDataById(i.ToString());
            // The icon sprite name uses the integer after the first underscore in the ball data
            // name, so any leading zeros are dropped.
            iconSprite.spriteName = "tuBiao_" + int.Parse(ballData.Name.Split('_')[1]);
            iconSprite.MakePixelPerfect();
            iconSprite.transform.localScale = Vector3.one * BALL_UI_RATIO;
            golfSprites[i - 1] = iconSprite;
            backSprites[i - 1] = button.GetComponent<UISprite>();
            scaleTweens[i - 1] = button.GetComponent<TweenScale>();
            LockSprites[i - 1] = button.Find("Lock_Sprite").GetComponent<UISprite>();
            UIEventListener listener = UIEventListener.Get(button.gameObject);
            listener.RegisterButtonMethod(OnGolfButtonClicked, UIManager.UIType.Ball, false);
            listener.onPress += OnDragScrollViewPressed;
            listener.onDrag += OnDragScrollViewDragged;
            if (PlayerPrefsManager.GetHasBall(i))
            {
                // The loop runs in ascending order, so MaxPlayerLevel ends as the highest owned
                // index, not as a count of owned balls.
                MaxPlayerLevel = i;
            }
            // Marks the stored current ball as selected. If that is the last ball, this also sets
            // HasLastBallClick.
            SetBackSelected(i, curBall == i);
        }
        scrollView.ResetPosition();
        // Reposition runs after every button has been parented, so the grid lays out all BallCount
        // children at once.
        grid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// The lock is set before ShowPanel, so clicks are ignored throughout the opening tween.
    /// Granting and selecting the ball waits for OnUnlockPanelShowDone.
    /// </summary>
    public void UnlockBalls(int ID)
    {
        unlockID = ID;
        isForceLockState = true;
        ShowPanel(null, ID);
        // ShowPanel's UpdateLockAll ran with the old MaxPlayerLevel, so the new ball's lock is
        // cleared separately on the next line.
        MaxPlayerLevel = ID;
        SetButtonState(ID, true);
        ui_RewardCup.LevelUp(unlockID);
        // Disables the global back listener so the back key cannot interrupt the unlock sequence.
        // SetForeUnLockState re-enables it.
        MonoSingleton<UIManager>.Instance.isBackListnerEnabled = false;
    }

    /// <summary>
    /// Grants the ball and refreshes the reminders immediately, with no panel, tween or selection
    /// change.
    /// </summary>
    public void UnlockBallsWithOutEffect(int ID)
    {
        MaxPlayerLevel = ID;
        PlayerPrefsManager.SetHasBall(ID, true);
        MonoSingleton<GameController>.Instance.CurMissionManager.UpdateMissionReminder(GameDefine.MISSIONTYPE.LEVEL_UP_TIMES);
        MonoSingleton<UIManager>.Instance.ui_arrow.UpdateReminder();
    }

    /// <summary>
    /// Runs each time popup_anima finishes, in either direction. While the unlock lock is set it
    /// completes the unlock, and after a reverse play it hides the reward cup and grid.
    /// </summary>
    private void OnUnlockPanelShowDone()
    {
        if (isForceLockState)
        {
            ShowUnlockAlphaTween(unlockID);
            // Ownership is saved before ClickNewBallForID, because that method returns early for
            // balls not yet owned.
            PlayerPrefsManager.SetHasBall(unlockID, true);
            MonoSingleton<GameController>.Instance.CurMissionManager.UpdateMissionReminder(GameDefine.MISSIONTYPE.LEVEL_UP_TIMES);
            MonoSingleton<UIManager>.Instance.ui_arrow.UpdateReminder();
            ClickNewBallForID(unlockID);
            // Fireworks are placed at the button's screen position, which exists only for IDs
            // within the arrays.
            if (unlockID <= BallCount)
            {
                Vector3 vec = MonoSingleton<UIManager>.Instance.ChangeUIPosToViewPos(backSprites[unlockID - 1].transform);
                MonoSingleton<FxManager>.Instance.ShowFireworks(vec, true);
            }
            ui_RewardCup.OnPosTweenFinished();
        }
        if (popup_anima.direction == AnimationOrTween.Direction.Reverse)
        {
            ui_RewardCup.RewardCupHide();
            UnityVersionUtil.SetActiveRecursive(gridTrans.gameObject, false);
        }
    }

    /// <summary>
    /// Ends the forced unlock: input and the back key work again, and the panel closes
    /// automatically five seconds later unless the player acts first.
    /// </summary>
    public void SetForeUnLockState()
    {
        isForceLockState = false;
        MonoSingleton<UIManager>.Instance.isBackListnerEnabled = true;
        isForceBackFlag = true;
        BackTime = 0f;
    }

    private void UpdateAutoBack()
    {
        if (isForceBackFlag)
        {
            BackTime += Time.deltaTime;
            // Once five seconds of frame time have accumulated, the flag is cleared before
            // toggling, so the close fires only once.
            if (BackTime >= 5f)
            {
                BackTime = 0f;
                isForceBackFlag = false;
                OnGolfClicked(base.gameObject);
            }
        }
    }
}
