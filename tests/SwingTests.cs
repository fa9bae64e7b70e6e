/*
 * Drives the loaded game through taps, frame steps and clicks, and checks the swinging aim arrow,
 * the ball launch it triggers, and the arrow picker popup. ArrowYaw reads the arrow's angle from
 * the SwingController singleton and BallBody reads the ball's rigidbody, so each test can check
 * aim against launch velocity.
 */
using UnityEngine;
using Xunit;

/// <summary>The swing and launch, and the arrow picker.</summary>
public class SwingTests {
	private static Rigidbody BallBody() {
		return Game.Find<Ball>("Ball").ballRigid;
	}

	/// <summary>
	/// Unity reports local Euler angles in 0 to 360, so angles above 180 are folded to negative
	/// values: 350 becomes -10, which keeps left and right of centre comparable with the ±22
	/// bounds.
	/// </summary>
	private static float ArrowYaw() {
		float yaw = MonoSingleton<SwingController>.Instance.ArrowTra.localEulerAngles.y;
		return yaw > 180f ? yaw - 360f : yaw;
	}

	[Fact]
	public void TapNearTheCentreLaunchesAPerfectShot() {
		Game.Load();
		Game.Wait(0.5f);
		Program.Run("tap");
		// A tap 0.5 s after loading is expected to land within ±1.71 of centre and to count one
		// perfect shot.
		float yaw = ArrowYaw();
		Assert.InRange(yaw, -1.71f, 1.71f);
		Assert.Equal(GameController.GameState.Run, GameController.gameState);
		Assert.True(BallBody().velocity.z > 200f);
		Assert.Equal(1, PlayerPrefs.GetInt("Mission_PERFECT_TIMES"));
		Assert.True(Game.Find<AudioSource>("Perfect").isPlaying);
		Game.Wait(1);
		// After launch the arrow must stop swinging, so a second later the yaw still matches to
		// two decimals.
		Assert.Equal(yaw, ArrowYaw(), 2);
	}

	[Fact]
	public void TapInAFrameWithNoFixedStepStillLaunches() {
		Game.Load();
		Game.Wait(0.5f);
		Player.Tap(new Vector3(Screen.width / 2f, Screen.height / 2f));
		// State is checked after this single Step(false) frame, so the launch must not wait for a
		// later step; the arrow is then expected to stay frozen.
		Player.Step(false);
		Assert.Equal(GameController.GameState.Run, GameController.gameState);
		float yaw = ArrowYaw();
		Game.Wait(0.2f);
		Assert.Equal(yaw, ArrowYaw());
	}

	[Fact]
	public void ArrowSwingsWithinItsAngleAndAnOffCentreTapIsNormal() {
		Game.Load();
		// Both bounds start at 0 and are widened over 100 steps, which must reach -22 and 22 to
		// one decimal.
		float min = 0, max = 0;
		for (int i = 0; i < 100; i++) {
			Player.Step();
			min = System.Math.Min(min, ArrowYaw());
			max = System.Math.Max(max, ArrowYaw());
		}
		Assert.Equal(-22f, min, 1);
		Assert.Equal(22f, max, 1);
		Program.Run("tap");
		Assert.Equal(0, PlayerPrefs.GetInt("Mission_PERFECT_TIMES"));
		MonoSingleton<SwingController>.Instance.ResetSwingController();
		Assert.Equal(0f, ArrowYaw());
		Player.Step();
		// After a reset to 0, one step already reaches -22, so the swing restarts at its negative
		// bound.
		Assert.Equal(-22f, ArrowYaw(), 1);
	}

	[Fact]
	public void ForceFollowsTheSwingTheBallAndItsPowerHit() {
		Game.Load("CurBall", "11", "HasBall_11", "1");
		GameSettingManager setting = new GameObject("Setting").AddComponent<GameSettingManager>();
		setting.SwingAngle = 11f;
		// The flag is static, so the finally block clears it even if the tap throws and later
		// tests do not inherit it.
		GameSettingManager.IsGameTestFlag = true;
		try {
			Program.Run("tap");
		} finally {
			GameSettingManager.IsGameTestFlag = false;
		}
		Vector3 v = BallBody().velocity;
		// The expected speed is this force times one fixed step.
		float force = 2750f * 1.6f * 3.92f * 1.2f;
		Assert.Equal(force * Time.fixedDeltaTime, v.magnitude, 0);
		// Sideways over forward speed equals the swing angle over 90 (11/90), and upward over
		// forward is a fixed 0.5.
		Assert.Equal(11f / 90f, v.x / v.z, 3);
		Assert.Equal(0.5f, v.y / v.z, 3);
	}

	[Fact]
	public void TapsOnTheUiOrInTheBallViewDoNotLaunch() {
		Game.Load();
		Program.Run("click ArrowButton");
		Program.Run("click BallButton");
		Program.Run("tap");
		Assert.Equal(Vector3.zero.ToString(), BallBody().velocity.ToString());
		Assert.Equal(GameController.GameState.Ready, GameController.gameState);
	}

	[Fact]
	public void PickingANewUnlockedArrowClearsItsMarkAndChangesTheArrow() {
		Game.Load("HasBall_5", "1");
		Program.Run("click ArrowButton");
		UIArrowItem second = Game.Find<UIArrowItem>("ArrowItem_1");
		UIArrowItem third = Game.Find<UIArrowItem>("ArrowItem_2");
		Assert.Equal(1f, second.NewFlag.alpha);
		Assert.Equal(0f, second.LockSp.alpha);
		Assert.Equal(1f, third.LockSp.alpha);
		Assert.Equal(0f, third.NewFlag.alpha);
		Assert.Equal("ball_select", Game.Find<UISprite>("ArrowItem_0").spriteName);

		// ArrowItem_2 shows its lock sprite, so clicking it must leave the current arrow at 0.
		Program.Run("click ArrowItem_2");
		Assert.Equal(0, PlayerPrefsManager.GetCurArrow());
		Program.Run("click ArrowItem_1");
		Assert.Equal(1, PlayerPrefsManager.GetCurArrow());
		Assert.False(PlayerPrefsManager.IsNewArrow(1));
		Assert.Equal(0f, second.NewFlag.alpha);
		Assert.Equal("ball_select", second.BgSp.spriteName);
		Assert.NotNull(GameObject.Find("Arrow1"));
		Assert.Null(GameObject.Find("Arrow0"));

		// Clicking the already current arrow keeps it, and the back key then removes the popup.
		Program.Run("click ArrowItem_1");
		Assert.Equal(1, PlayerPrefsManager.GetCurArrow());
		Program.Run("back");
		Assert.Null(GameObject.Find("ArrowPopup"));
	}
}
