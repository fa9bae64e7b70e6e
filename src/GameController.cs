/*
 * Holds the game's references and ties the swing, music and ball choice together. Init runs from
 * Awake: it resets the shared state to Ready, makes the mission manager and sets the swing timer
 * to hide the swing. Start runs after every Awake has set the other singletons; it subscribes to
 * SwingController and the ball picker, then loads the saved ball. Update advances the swing timer.
 */
using UnityEngine;

/// <summary>
/// The game's start: it starts the music, rates and launches the swing, and shows the ball the player
/// picks.
/// </summary>
public class GameController : MonoSingleton<GameController> {
	public enum GameState {
		Ready,
		Run
	}

	public static GameState gameState;

	public Ball ball;

	public CameraController camController;

	public GameObject guildUpgradObj;

	public GameObject offlineObj;

	private Timer swingTimer = new Timer();

	public MissionManager CurMissionManager { get; private set; }

	public int CurUnlockMaxBallId {
		get { return PlayerPrefsManager.GetBallMaxID(); }
	}

	protected override void Init() {
		gameState = GameState.Ready;
		CurMissionManager = new MissionManager();
		swingTimer.OnTimeUp = delegate {
			MonoSingleton<SwingController>.Instance.SetObjectActive(false);
		};
	}

	private void Start() {
		MonoSingleton<SoundManager>.Instance.InitBgm();
		MonoSingleton<SwingController>.Instance.EvaluateHandler += OnSwingEvaluated;
		MonoSingleton<SwingController>.Instance.InputHandler += LaunchBall;
		MonoSingleton<UIManager>.Instance.ui_Ball.OnBallChanged += ball.ChangeBall;
		ball.ChangeBall(PlayerPrefsManager.CurBall);
	}

	private void Update() {
		swingTimer.TimerUpdate(Time.deltaTime);
	}

	/// <summary>The current ball's force, from the ball table.</summary>
	public float GetForce() {
		// Throws KeyNotFoundException when the saved ball has no table row.
		return DataManager.GetBallDataById(PlayerPrefsManager.CurBall.ToString()).Force;
	}

	public void ShowSwingAnima() {
		// Starting the timer with false stops a pending hide, such as one from
		// HideSwingAnima(1.5).
		swingTimer.SetTimerStart(0f, false);
		MonoSingleton<SwingController>.Instance.SetObjectActive(true);
	}

	public void HideSwingAnima(float delay) {
		// With a delay of 0, the swing hides on the next Update.
		swingTimer.SetTimerStart(delay, true);
	}

	public void ShowGuildUpgrad() {
		NGUITools.SetActive(guildUpgradObj, true);
	}

	public void ReShowOffline() {
		NGUITools.SetActive(offlineObj, true);
	}

	private void OnSwingEvaluated(EularEvaluation evaluation) {
		if (evaluation == EularEvaluation.Perfect) {
			MonoSingleton<SoundManager>.Instance.PlayPerfectEffect();
		}
	}

	private void LaunchBall() {
		ball.ballRigid.AddForce(MonoSingleton<SwingController>.Instance.GetForce());
	}
}
