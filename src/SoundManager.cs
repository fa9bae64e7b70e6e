/*
 * Plays a looping background track that a coroutine fades in and out, and one-shot effects gated
 * by the effects flag. Init reads both flags from PlayerPrefsManager and forces them off on low
 * quality. The Change methods write the player's choice back to PlayerPrefsManager, while
 * FadeBgmState changes only the running state.
 */
using System.Collections;
using UnityEngine;

public class SoundManager : MonoSingleton<SoundManager> {

	private const float MAX_BGM_VALUE = 1f;

	private bool isBGMOn;
    [SerializeField]
    private AudioSource Bgm;
    [SerializeField]
    private AudioSource Button;
    [SerializeField]
    private AudioSource Finish;
    [SerializeField]
    private AudioSource Gold;
    [SerializeField]
    private AudioSource Hit;
    [SerializeField]
    private AudioSource Unlock;
    [SerializeField]
    private AudioSource Upgrade;
    [SerializeField]
    private AudioSource Upspring;
    [SerializeField]
    private AudioSource Perfect;
    [SerializeField]
    private AudioSource CarDestroy;   
    [SerializeField]
    private AudioSource Bouncer;    
    [SerializeField]
    private AudioSource GoldGet;
    [SerializeField]
    private AudioSource NewRecord;

	private bool isEffectOn;
    float playTime;
	/// <summary>
	/// Init is called here explicitly after base.Awake, which has already called it once, so it
	/// runs twice.
	/// </summary>
	protected override void Awake() {
		base.Awake();
        playTime = 0;
		Init();
	}

	protected override void Init() {
		if (!QualityManager.WillShowFx) {
			PlayerPrefsManager.IsBGMOn = false;
			PlayerPrefsManager.IsSounEffectOn = false;
		}
		isEffectOn = PlayerPrefsManager.IsSounEffectOn;
		isBGMOn = PlayerPrefsManager.IsBGMOn;
	}










#region Background Music

	public void InitBgm() {
		if (isBGMOn) {
			// Started by name so the Change and Fade methods can stop it by name before restarting
			// it.
			StartCoroutine("IEChangeBgmState");
		} else {
			UnityVersionUtil.SetActiveRecursive(Bgm.gameObject, false);
		}
	}

	public void ChangeBgmState(bool isOn) {
		PlayerPrefsManager.IsBGMOn = isOn;
		isBGMOn = isOn;
		// Stopping first keeps two fades from fighting over the volume.
		StopCoroutine("IEChangeBgmState");
		StartCoroutine("IEChangeBgmState");
	}

	public void FadeBgmState(bool isOn) {
		// With music off in the settings, fades do nothing, so a fade-in cannot override that
		// choice.
		if (!PlayerPrefsManager.IsBGMOn) {
			return;
		}
		isBGMOn = isOn;
		StopCoroutine("IEChangeBgmState");
		StartCoroutine("IEChangeBgmState");
	}

	private IEnumerator IEChangeBgmState() {
		// Volume moves 0.5 per second, so a full fade between 0 and 1 takes 2 seconds. It starts
		// from the current volume, so a reversed fade carries on smoothly.
		float delta = isBGMOn ? 0.5f : - 0.5f;
		if (isBGMOn) {
			if (!UnityVersionUtil.IsActive(Bgm.gameObject)) {
				UnityVersionUtil.SetActiveRecursive(Bgm.gameObject, true);
			}
		} 
		while (true) {
			float curVolume = Bgm.volume;
			curVolume += delta * Time.deltaTime;
			if (isBGMOn) {
				if (curVolume >= MAX_BGM_VALUE) {
					Bgm.volume = MAX_BGM_VALUE;
					break;
				} else {
					Bgm.volume = curVolume;
				}
			} else {
				if (curVolume <= 0) {
					Bgm.volume = 0;
					// The source is switched off at zero volume, and the fade-in switches it back
					// on.
					UnityVersionUtil.SetActiveRecursive(Bgm.gameObject, false);
					break;
				} else {
					Bgm.volume = curVolume;
				}
			}
			yield return 0;
		}
	}

#endregion









#region Sound Effect

	public void ChangeSoundEffectState(bool isOn) {
		PlayerPrefsManager.IsSounEffectOn = isOn;
		isEffectOn = isOn;
	}

	public void PlayButtonEffect() {
		// Effects that check isPlaying are not restarted by repeated calls. Upgrade, Bouncer,
		// GoldGet, Perfect and NewRecord restart on every call.
		if (isEffectOn && !Button.isPlaying)
        {
			Button.Play();
		}
	}

	public void PlayGameFinishEffect() {
		if (isEffectOn && !Finish.isPlaying)
        {
			Finish.Play();
		}
	}

	public void PlayGoldEffect() {
		if (isEffectOn && !Gold.isPlaying)
        {
			Gold.Play();
		}
	}

	public void PlayHitEffect() {
		if (isEffectOn && !Hit.isPlaying)
        {
			Hit.Play();
		}
	}

	public void PlayUnlockEffect() {
		if (isEffectOn && !Unlock.isPlaying)
        {
			Unlock.Play();
		}
	}

	public void PlayUpgradeEffect() {
		if (isEffectOn)
        {
			Upgrade.Play();
		}
	}
    public void PlayBouncerEffect() {
        if (isEffectOn && Bouncer != null) {
            Bouncer.Play();
        }
    }
	public void PlayGetGoldEffect() {
		if (isEffectOn && GoldGet != null) {
			GoldGet.Play();
		}
	}

    /// <summary>
    /// 火箭音效
    /// </summary>
	public void PlayUpspringEffect(float volume = 1)
    {
		if (isEffectOn && Upspring != null && !Upspring.isPlaying)
        {
            // Starts at most once every 0.5 seconds; playTime begins at 0.
            if (Time.time - playTime < 0.5f)
                return;
            playTime = Time.time;
			Upspring.Play();
			// The volume is capped at 1, and the new value takes effect as it plays.
			if (volume > 1) volume = 1;
			Upspring.volume = volume;
		}
	}

	public void PlayPerfectEffect() {
		if (isEffectOn && Perfect != null) {
			Perfect.Play();
		}
	}

	public void PlayCarDestroyEffect() {
		if (isEffectOn && CarDestroy != null && !CarDestroy.isPlaying) {
			CarDestroy.Play();
		}
	}
	public void PlayBestRecord () {
		if (isEffectOn && NewRecord != null)
        {
			NewRecord.Play();
		}
	}

#endregion









}
