/*
 * Builds the game's scene and registers its prefabs in code. Build registers every prefab path
 * first. It then makes the camera, ball, game controller, sounds, flag and road, and last the UI
 * under one root. Scripts get their references to each other as plain fields, except the private
 * sound fields, which are filled by reflection. Obj and Add make parented, placed objects, and
 * Tween and Slide make disabled tweens that the panels play later.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's scene and prefabs, as the Unity editor would have saved them. Load clears the scene and
/// builds this one; fields are filled before any Awake, and the objects wake in the order made here.
/// </summary>
public static class Scene {
	/// <summary>
	/// Each name is both a child object's name and the name of a private SoundManager field that
	/// Build fills by reflection. A name with no matching field makes Set throw.
	/// </summary>
	private static readonly string[] Sounds = { "Bgm", "Button", "Finish", "Gold", "Hit", "Unlock", "Upgrade", "Upspring", "Perfect", "CarDestroy", "Bouncer", "GoldGet", "NewRecord" };

	/// <summary>Where road segment i starts: three fill a low-quality turn of 751.82, ten a turn of 2444.5.</summary>
	public static float RoadStart(int i) {
		// Both branches give 751.82 at i = 3, so the segments meet. For example, i = 2 gives
		// 501.21, and i = 5 gives 751.82 + 2 × 241.81143 = 1235.44.
		return i <= 3 ? i * 250.60667f : 751.82f + (i - 3) * 241.81143f;
	}

	public static void Load() {
		Player.Load(Build);
	}

	/// <summary>
	/// The parent is set first, so x and y are local to it; z is always 0, and the active flag is
	/// set last.
	/// </summary>
	private static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, bool active = true) {
		var go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y);
		go.SetActive(active);
		return go;
	}

	private static T Add<T>(string name, GameObject parent, float x = 0f, float y = 0f, bool active = true) where T : Component, new() {
		return Obj(name, parent, x, y, active).AddComponent<T>();
	}

	private static GameObject Prefab(string path) {
		// The object is named by the path's last part, so Prefabs/Roads/Road_3 gives Road_3, and a
		// path with no slash is used whole. It is registered under the full path, the same string
		// the scripts pass to Resources.Load, such as Prefabs/UI/UIArrowItem.
		var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Player.RegisterPrefab(path, go);
		return go;
	}

	private static void Set(object target, string field, object value) {
		// Only non-public instance fields of the target's runtime type are searched; if none has
		// this name, GetField returns null and SetValue throws.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	private static T Tween<T>(GameObject go, float duration) where T : UITweener, new() {
		T tween = go.AddComponent<T>();
		// The tween starts disabled, so it does not advance by itself until PlayForward or
		// PlayReverse enables it.
		tween.enabled = false;
		tween.duration = duration;
		return tween;
	}

	/// <summary>A tween that moves the object by (dx, dy) from where it stands.</summary>
	private static TweenPosition Slide(GameObject go, float dx, float dy) {
		TweenPosition tween = Tween<TweenPosition>(go, 0.3f);
		// from is read now, so the object must already stand in place; UI_Upgrade at (0, -700),
		// for example, slides to (0, -1100).
		tween.from = go.transform.localPosition;
		tween.to = tween.from + new Vector3(dx, dy);
		return tween;
	}

	private static void Build() {
		Prefabs();
		GameObject cam = Obj("Main Camera");
		cam.AddComponent<Camera>();
		CameraController camController = cam.AddComponent<CameraController>();

		GameObject ballObj = Obj("Ball");
		Ball ball = ballObj.AddComponent<Ball>();
		ball.ballRigid = ballObj.AddComponent<Rigidbody>();
		ball.ballRigid.drag = 0.01f;

		GameController game = Obj("GameController").AddComponent<GameController>();
		// GameController.Start uses these two fields, and CameraController.Start reads the ball
		// through GameController, so both fields are set here.
		game.ball = ball;
		game.camController = camController;

		SoundManager sound = Obj("SoundManager").AddComponent<SoundManager>();
		foreach (string name in Sounds) {
			AudioSource source = Add<AudioSource>(name, sound.gameObject);
			source.length = 0.3f;
			Set(sound, name, source);
		}
		// Bgm is found again by the child name the loop gave it.
		AudioSource bgm = sound.transform.Find("Bgm").GetComponent<AudioSource>();
		bgm.loop = bgm.playOnAwake = true;
		bgm.volume = 0f;

		Obj("SwingController").AddComponent<SwingController>();

		BestFlagObj flag = Obj("BestFlag").AddComponent<BestFlagObj>();
		flag.disLabel = Add<UILabel>("BestLabel", flag.gameObject, 0f, 2f);

		GameObject road = Obj("Road");
		GameObject border = Obj("Border", road);
		Obj("Collider_L", border);
		Obj("Collider_R", border);
		GameObject cloud = Obj("cloud", road);
		for (int i = 0; i < 6; i++) {
			Obj("Cloud_" + i, cloud);
		}
		RoadManager roadManager = road.AddComponent<RoadManager>();
		roadManager.BestObj = flag;
		roadManager.FloorMaterial = new PhysicMaterial { bounciness = 0.3f };

		BuildUI(game);
	}

	private static void BuildUI(GameController game) {
		// Every panel below is a child of this root, so UIManager.Init finds it through
		// GetComponentsInChildren(true), inactive panels such as the credits included.
		GameObject ui = Obj("UI Root");
		ui.AddComponent<ScaleUI>();
		Obj("UICamera", ui).AddComponent<UICamera>();
		UIManager uiManager = ui.AddComponent<UIManager>();
		uiManager.lightObj = Obj("Light", ui);
		// Both start hidden; GameController.ShowGuildUpgrad and ReShowOffline activate them.
		game.guildUpgradObj = Obj("GuildUpgrad", ui, 0f, -500f, false);
		game.offlineObj = Obj("Offline", ui, 0f, 0f, false);

		UI_Upgrade upgrade = Add<UI_Upgrade>("UI_Upgrade", ui, 0f, -700f);
		upgrade.posAnima = Slide(upgrade.gameObject, 0f, -400f);
		Add<UISprite>("UpgradeButton", upgrade.gameObject);
		uiManager.ui_Upgrade = upgrade;

		UI_Mission mission = Add<UI_Mission>("UI_Mission", ui, -450f, 700f);
		mission.posAnima = Slide(mission.gameObject, -300f, 0f);
		Add<UISprite>("MissionButton", mission.gameObject);
		mission.reminder = Obj("Reminder", mission.gameObject, 40f, 40f, false);
		uiManager.ui_mission = mission;

		UI_Character character = Add<UI_Character>("UI_Character", ui, 450f, 700f);
		character.posAnima = Slide(character.gameObject, 300f, 0f);
		Add<UISprite>("CharacterButton", character.gameObject);
		uiManager.ui_character = character;

		UI_Arrow arrow = Add<UI_Arrow>("UI_Arrow", ui);
		arrow.arrowButton = Add<UISprite>("ArrowButton", arrow.gameObject, 450f, 500f).gameObject;
		// The slide moves the arrow button rather than the UI_Arrow object, from (450, 500) to
		// (750, 500).
		arrow.posAnima = Slide(arrow.arrowButton, 300f, 0f);
		arrow.popup = Add<UISprite>("ArrowPopup", arrow.gameObject, 0f, 0f, false).gameObject;
		// The grid keeps its default of one item per line, so arrow item i sits 150 × i below the
		// grid's origin.
		arrow.grid = Add<UIGrid>("ArrowGrid", arrow.popup, -300f, 400f);
		arrow.grid.cellHeight = 150f;
		uiManager.ui_arrow = arrow;

		UI_Credits credits = Add<UI_Credits>("UI_Credits", ui, 0f, 0f, false);
		// TweenAlpha sets the alpha of the UIRect on its own object, so it goes on the sprite
		// itself; the backdrop fades from 0 to 0.8.
		credits.backTween = Tween<TweenAlpha>(Add<UISprite>("CreditsBack", credits.gameObject).gameObject, 0.3f);
		credits.backTween.from = 0f;
		credits.backTween.to = 0.8f;
		GameObject creditsPanel = Obj("CreditsPanel", credits.gameObject);
		credits.scaleTween = Tween<TweenScale>(creditsPanel, 0.3f);
		// The chained assignment starts the panel collapsed at 0.01 and makes that the tween's
		// start; the tween's end stays at scale 1.
		credits.scaleTween.from = creditsPanel.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
		Add<UILabel>("CreditsText", creditsPanel).text = "Made with Unity and NGUI. Thanks for playing!";

		UI_Menu menu = Add<UI_Menu>("UI_Menu", ui);
		menu.menuButtons = Obj("MenuButtons", menu.gameObject, 0f, 850f, false);
		menu.creditsButton = Add<UISprite>("CreditsButton", menu.menuButtons).gameObject;
		// UI_Menu.Init binds the credits button to ui_Credits.PopupShow, so the credits are built
		// before the menu.
		menu.ui_Credits = credits;
		uiManager.ui_Menu = menu;

		UI_Ball ballPicker = Add<UI_Ball>("UI_Ball", ui);
		GameObject ballButton = Add<UISprite>("BallButton", ballPicker.gameObject, -450f, -850f).gameObject;
		ballPicker.golfSprite = Add<UISprite>("GolfSprite", ballButton);
		ballPicker.BallPosAnima = Slide(ballButton, 0f, -300f);
		GameObject backBoard = Add<UISprite>("BackBoard", ballPicker.gameObject, 0f, -1200f).gameObject;
		ballPicker.golfback = Add<UISprite>("GolfBack", backBoard);
		ballPicker.BackPosAnima = Slide(backBoard, 0f, 350f);
		ballPicker.backButton = Add<UISprite>("BackButton", ballPicker.gameObject, -450f, 850f).gameObject;
		// The popup waits 1900 below the centre and slides up to (0, 0). Meanwhile the ball button
		// drops 300 and the back board rises 350, to -850.
		GameObject popup = Obj("Popup", ballPicker.gameObject, 0f, -1900f);
		ballPicker.popup_Parent = popup.transform;
		ballPicker.popup_anima = Slide(popup, 0f, 1900f);
		ballPicker.clipPanelObj = Obj("ClipPanel", popup);
		ballPicker.scrollView = Add<UIScrollView>("ScrollView", ballPicker.clipPanelObj);
		// Four columns of 180 starting at x = -270 put items at -270, -90, 90 and 270, centred;
		// each row sits 180 lower.
		UIGrid grid = Add<UIGrid>("Grid", ballPicker.scrollView.gameObject, -270f, 600f);
		grid.cellWidth = grid.cellHeight = 180f;
		grid.maxPerLine = 4;
		ballPicker.gridTrans = grid.transform;
		ballPicker.dragScrollView = ballPicker.scrollView.gameObject.AddComponent<UIDragScrollView>();
		ballPicker.dragScrollView.scrollView = ballPicker.scrollView;
		ballPicker.scrollbar = Add<UIScrollBar>("ScrollBar", popup, 400f, 0f);
		ballPicker.ui_RewardCup = Add<UI_RewardCup>("RewardCup", popup, 0f, 750f, false);
		ballPicker.ui_RewardCup.levelLabel = Add<UILabel>("CupLevel", ballPicker.ui_RewardCup.gameObject);
		uiManager.ui_Ball = ballPicker;

		FxManager fx = Add<FxManager>("Fx", ui);
		// Fireworks start hidden; FxManager shows them and its timer hides them again.
		fx.fireworks = Obj("Fireworks", fx.gameObject, 0f, 0f, false);
	}

	private static void Prefabs() {
		UICurve curve = Prefab("UICurve").AddComponent<UICurve>();
		// Both fields share one linear curve object, so a change to one is seen through the other.
		curve.scalePopup = curve.uppperMenu = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
		curve.swingCurve = new AnimationCurve(new Keyframe(0f, -1f), new Keyframe(0.5f, 1f), new Keyframe(1f, -1f));

		Prefab("Prefabs/Roads/Start_Point");
		for (int i = 0; i < 10; i++) {
			GameObject road = Prefab("Prefabs/Roads/Road_" + i);
			// Each segment stands at its start along z; Road_1, for example, is at 250.60667.
			road.transform.localPosition = new Vector3(0f, 0f, RoadStart(i));
			RoadPart part = road.AddComponent<RoadPart>();
			part.HideObjs.Add(Obj("Items", road));
			part.CheckOnCollisionList.Add(Add<CheckOnCollision>("Trigger", road));
			Prefab("Prefabs/RoadsPoints/Road_" + i + "_point");
		}
		// One arrow prefab is made per ArrowUnlocks entry, Arrow0 to Arrow5.
		for (int i = 0; i < GameDefine.ArrowUnlocks.Length; i++) {
			ArrowItem arrow = Prefab("Prefabs/Arrow/Arrow" + i).AddComponent<ArrowItem>();
			arrow.arrowtra = Obj("arrow", arrow.gameObject).transform;
		}

		GameObject golf = Prefab("Prefabs/UI/GolfButton");
		golf.AddComponent<UISprite>();
		// The pop tween scales from 1.2 down to the default 1 over 0.2 seconds.
		TweenScale pop = Tween<TweenScale>(golf, 0.2f);
		pop.from = new Vector3(1.2f, 1.2f, 1f);
		Add<UILabel>("Distance_Label", golf, 0f, -60f);
		Add<UILabel>("Level_Label", golf, 0f, 60f);
		Add<UISprite>("Golf_Sprite", golf);
		Add<UISprite>("Lock_Sprite", golf).spriteName = "lock";

		// UI_Arrow.Start loads this prefab through ResourcesManager and makes one copy per arrow.
		GameObject item = Prefab("Prefabs/UI/UIArrowItem");
		UIArrowItem arrowItem = item.AddComponent<UIArrowItem>();
		arrowItem.BgSp = item.AddComponent<UISprite>();
		arrowItem.targetLabel = Add<UILabel>("Target", item, -100f);
		arrowItem.RightBg = Add<UISprite>("RightBg", item, 150f);
		arrowItem.DistanceLabel = Add<UILabel>("Distance", arrowItem.RightBg.gameObject);
		arrowItem.NewFlag = Add<UISprite>("New", item, -200f, 40f);
		arrowItem.NewFlag.spriteName = "new";
		arrowItem.LockSp = Add<UISprite>("Lock", item, -200f);
		arrowItem.LockSp.spriteName = "lock";
	}
}
