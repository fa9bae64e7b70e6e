/*
 * Drives the ball picker, the credits popup, the back key and the UI root's scaling through
 * clicks, waits and direct UI_Ball calls. The picker counts as open exactly while a BackButton
 * object exists, which PickerOpen relies on. While it is open the camera leaves its normal mode,
 * Arrow0 is hidden and UI_Upgrade moves from -700 to -1100, and closing the picker reverses all
 * three.
 */
using UnityEngine;
using Xunit;

/// <summary>The ball picker, the credits with the back key, and the UI's scale.</summary>
public class UITests {
	private static bool Shown(string name) {
		return GameObject.Find(name) != null;
	}

	private static bool PickerOpen() {
		return Shown("BackButton");
	}

	[Fact]
	public void BallPickerOpensPicksAnOwnedBallAndClosesOnTheCurrentOne() {
		Game.Load("HasBall_3", "1");
		Program.Run("click BallButton");
		// Checks run only after a 0.6 s wait once the picker is opened.
		Game.Wait(0.6f);
		Assert.True(PickerOpen());
		Assert.Equal(new Vector3(0, -180f).ToString(), GameObject.Find("GolfButton_05").transform.localPosition.ToString());
		Assert.True(Shown("GolfButton_56"));
		Assert.False(GameObject.Find("GolfButton_03").transform.Find("Lock_Sprite").gameObject.activeSelf);
		Assert.True(GameObject.Find("GolfButton_04").transform.Find("Lock_Sprite").gameObject.activeSelf);
		Assert.False(Game.Find<CameraController>("Main Camera").IsNormalCamera);
		Assert.False(Shown("Arrow0"));
		Assert.True(Shown("CreditsButton"));
		Assert.Equal(-1100f, GameObject.Find("UI_Upgrade").transform.localPosition.y);

		// Clicking GolfButton_05 is expected to make ball 1 current; GolfButton_03 is owned (no
		// lock sprite) and becomes current and highlighted.
		Program.Run("click GolfButton_05");
		Assert.Equal(1, PlayerPrefsManager.CurBall);
		Program.Run("click GolfButton_03");
		Assert.Equal(3, PlayerPrefsManager.CurBall);
		Assert.True(Shown("Golf_3"));
		Assert.Equal("ball_select", Game.Find<UISprite>("GolfButton_03").spriteName);
		Assert.Equal("ball_bg", Game.Find<UISprite>("GolfButton_01").spriteName);

		// Clicking the ball that is already current closes the picker and restores the camera,
		// arrow and UI_Upgrade position.
		Program.Run("click GolfButton_03");
		Game.Wait(0.5f);
		Assert.False(PickerOpen());
		Assert.True(Game.Find<CameraController>("Main Camera").IsNormalCamera);
		Assert.True(Shown("Arrow0"));
		Assert.False(Shown("GolfButton_01"));
		Assert.Equal(-700f, GameObject.Find("UI_Upgrade").transform.localPosition.y);
	}

	[Fact]
	public void BackKeyAnswersTheNewestPopupFirst() {
		Game.Load();
		Program.Run("click BallButton");
		Program.Run("click CreditsButton");
		Game.Wait(0.5f);
		Assert.True(Shown("CreditsText"));
		// Opening the credits hides the picker panel, and each back press closes only the newest
		// popup: credits first, then the picker.
		Assert.False(Shown("UI_Ball"));
		Program.Run("back");
		Game.Wait(0.5f);
		Assert.False(Shown("UI_Credits"));
		Assert.True(PickerOpen());
		Program.Run("back");
		Assert.False(PickerOpen());
		Program.Run("click BallButton");
		Program.Run("click BackButton");
		Assert.False(PickerOpen());
	}

	[Fact]
	public void TappingTheCreditsBackdropHidesThemAndBringsThePanelsBack() {
		Game.Load();
		Program.Run("click BallButton");
		Program.Run("click CreditsButton");
		Game.Wait(0.5f);
		Assert.Equal(0.8f, Game.Find<UISprite>("CreditsBack").alpha, 2);
		Program.Run("click CreditsBack");
		// The credits stay in the scene right after the click and are gone 0.5 s later, when the
		// ball and arrow panels reappear.
		Assert.True(Shown("UI_Credits"));
		Game.Wait(0.5f);
		Assert.False(Shown("UI_Credits"));
		Assert.True(Shown("UI_Ball"));
		Assert.True(Shown("UI_Arrow"));
	}

	[Fact]
	public void ForcedUnlockOwnsAndPicksTheBallThenClosesItselfFiveSecondsLater() {
		Game.Load();
		UI_Ball picker = MonoSingleton<UIManager>.Instance.ui_Ball;
		// A forced unlock opens the picker, and neither the back key nor clicking another ball
		// closes it while the unlock runs.
		picker.UnlockBalls(7);
		Assert.True(PickerOpen());
		Program.Run("back");
		Program.Run("click GolfButton_01");
		Assert.True(PickerOpen());
		Game.Wait(0.4f);
		Assert.True(PlayerPrefsManager.GetHasBall(7));
		Assert.Equal(7, PlayerPrefsManager.CurBall);
		Assert.True(Shown("Golf_7"));
		Assert.True(Shown("Fireworks"));
		Assert.True(Shown("Reminder"));
		Assert.Equal("Level 7", Game.Find<UILabel>("CupLevel").text);
		Assert.True(Game.Find<AudioSource>("Unlock").isPlaying);
		// The picker still shows at 4.9 s after the unlock and is closed by 5.5 s.
		Game.Wait(4.5f);
		Assert.True(PickerOpen());
		Game.Wait(0.6f);
		Assert.False(PickerOpen());

		// The effect-free unlock marks ball 9 as owned and raises the highest owned ID without
		// opening the picker.
		picker.UnlockBallsWithOutEffect(9);
		Assert.True(PlayerPrefsManager.GetHasBall(9));
		Assert.Equal(9, PlayerPrefsManager.GetBallMaxID());
		Assert.False(PickerOpen());
	}

	[Fact]
	public void UiRootScaleFollowsTheScreenShape() {
		Game.Load();
		Transform root = GameObject.Find("UI Root").transform;
		// Portrait scale is width over height times 1.6666666: 1080/1920 gives 0.5625, so about
		// 0.9375; 600×1600 gives about 0.625, and a wider-than-tall 1200×1000 screen gives exactly
		// 1.
		Assert.Equal(1080f / 1920f * 1.6666666f, root.localScale.x, 4);
		try {
			Program.Run("screen 600 1600");
			Assert.Equal(600f / 1600f * 1.6666666f, root.localScale.x, 4);
			Program.Run("screen 1200 1000");
			Assert.Equal(1f, root.localScale.x);
		} finally {
			// Restores the 1080×1920 resolution even on failure, so later tests start from the
			// default scale.
			Screen.SetResolution(1080, 1920, false);
		}
	}
}
