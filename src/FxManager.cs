using UnityEngine;

/// <summary>
/// Effects over the UI: fireworks at a place on the screen, for FIREWORKS_TIME seconds.
/// </summary>
public class FxManager : MonoSingleton<FxManager> {
	private const float FIREWORKS_TIME = 2f;

	public GameObject fireworks;

	private Timer fireworksTimer = new Timer();

	protected override void Init() {
		fireworksTimer.OnTimeUp = delegate {
			NGUITools.SetActive(fireworks, false);
		};
	}

	private void Update() {
		fireworksTimer.TimerUpdate(Time.deltaTime);
	}

	/// <summary>viewPos is a fraction of the screen, as UIManager.ChangeUIPosToViewPos gives.</summary>
	public void ShowFireworks(Vector3 viewPos, bool isPlaySound) {
		fireworks.transform.localPosition = new Vector3((viewPos.x - 0.5f) * Screen.width, (viewPos.y - 0.5f) * Screen.height, 0f);
		NGUITools.SetActive(fireworks, true);
		fireworksTimer.SetTimerStart(FIREWORKS_TIME, true);
		if (isPlaySound) {
			MonoSingleton<SoundManager>.Instance.PlayUnlockEffect();
		}
	}
}
