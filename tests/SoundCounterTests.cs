/*
 * Checks the SoundManager singleton's music and effect sources and the Label_Counter text
 * animation. Music tests run the loaded scene with Game.Wait and read volume and play state from
 * the child AudioSources. Counter tests build a Label_Counter on a fresh UILabel without loading
 * the scene and drive it by calling LabelCounterUpdate once per Time.deltaTime. Switch tests also
 * read PlayerPrefsManager to see which changes are saved.
 */
using UnityEngine;
using Xunit;

/// <summary>The animated counter and the sound.</summary>
public class SoundCounterTests {
	/// <summary>
	/// Looks the source up by child name under the singleton; a missing child makes the call throw.
	/// </summary>
	private static AudioSource Source(string name) {
		return MonoSingleton<SoundManager>.Instance.transform.Find(name).GetComponent<AudioSource>();
	}

	[Fact]
	public void MusicFadesInAtStartAndOutWhenSwitchedOffAndSaved() {
		Game.Load();
		AudioSource bgm = Source("Bgm");
		Game.Wait(1);
		// One second into the fade-in the volume is about half, and it is full by 2.1 seconds.
		Assert.InRange(bgm.volume, 0.49f, 0.52f);
		Assert.True(bgm.isPlaying);
		Game.Wait(1.1f);
		Assert.Equal(1f, bgm.volume);

		MonoSingleton<SoundManager>.Instance.ChangeBgmState(false);
		// Switching off fades to 0 within 2.1 seconds, then deactivates the Bgm object and saves
		// the setting as off.
		Game.Wait(2.1f);
		Assert.Equal(0f, bgm.volume);
		Assert.False(bgm.gameObject.activeSelf);
		Assert.False(bgm.isPlaying);
		Assert.False(PlayerPrefsManager.IsBGMOn);

		MonoSingleton<SoundManager>.Instance.ChangeBgmState(true);
		// Switching back on starts again from 0, so half a second gives about a quarter.
		Game.Wait(0.5f);
		Assert.True(bgm.isPlaying);
		Assert.InRange(bgm.volume, 0.24f, 0.27f);
	}

	[Fact]
	public void FadeLeavesTheSettingAndDoesNothingWhileMusicIsOff() {
		Game.Load();
		AudioSource bgm = Source("Bgm");
		Game.Wait(2.1f);
		// A fade deactivates the music as the switch does but leaves IsBGMOn saved as true.
		MonoSingleton<SoundManager>.Instance.FadeBgmState(false);
		Game.Wait(2.1f);
		Assert.False(bgm.gameObject.activeSelf);
		Assert.True(PlayerPrefsManager.IsBGMOn);

		Game.Load("IsBGMOn", "0");
		Assert.False(Source("Bgm").gameObject.activeSelf);
		// With the music saved as off, a fade-in does not reactivate it.
		MonoSingleton<SoundManager>.Instance.FadeBgmState(true);
		Game.Wait(0.5f);
		Assert.False(Source("Bgm").gameObject.activeSelf);
	}

	[Fact]
	public void EffectsFollowTheirSwitchAndTheRocketSoundWaitsHalfASecond() {
		Game.Load();
		SoundManager sound = MonoSingleton<SoundManager>.Instance;
		sound.ChangeSoundEffectState(false);
		sound.PlayButtonEffect();
		Assert.False(Source("Button").isPlaying);
		Assert.False(PlayerPrefsManager.IsSounEffectOn);
		sound.ChangeSoundEffectState(true);
		sound.PlayButtonEffect();
		Assert.True(Source("Button").isPlaying);

		AudioSource rocket = Source("Upspring");
		// Half a second after load the rocket sound may play, and a volume of 2 reads back as 1.
		Game.Wait(0.5f);
		sound.PlayUpspringEffect(2f);
		Assert.True(rocket.isPlaying);
		Assert.Equal(1f, rocket.volume);
		Game.Wait(0.4f);
		// 0.4 seconds after the last play is too soon; 0.6 seconds is enough, and the new volume
		// 0.5 is used.
		sound.PlayUpspringEffect(0.5f);
		Assert.False(rocket.isPlaying);
		Game.Wait(0.2f);
		sound.PlayUpspringEffect(0.5f);
		Assert.True(rocket.isPlaying);
		Assert.Equal(0.5f, rocket.volume);
	}

	[Fact]
	public void LowQualityTurnsMusicAndEffectsOffAndSavesIt() {
		Game.Load("Quality", "0");
		Assert.False(PlayerPrefsManager.IsBGMOn);
		Assert.False(PlayerPrefsManager.IsSounEffectOn);
		Assert.False(Source("Bgm").isPlaying);
		MonoSingleton<SoundManager>.Instance.PlayButtonEffect();
		Assert.False(Source("Button").isPlaying);
	}

	private static void Run(Label_Counter counter, float seconds) {
		// Calls the update once per frame for round(seconds / deltaTime) frames, so the time
		// covered depends on Time.deltaTime.
		for (int i = 0; i < Mathf.Round(seconds / Time.deltaTime); i++) {
			counter.LabelCounterUpdate();
		}
	}

	[Fact]
	public void CounterCountsToTheTargetOverItsTimeWithAScalePulse() {
		var counter = new Label_Counter(new GameObject("Counter").AddComponent<UILabel>());
		counter.SetValueDirectly(0);
		counter.SetLabelChangeEffect(105, 2f);
		// Counting 0 to 105 over 2 seconds: 10 after 0.2 seconds with scale 1.05, 52 after 1
		// second with scale 1.1, and 105 after 2.1 seconds, with the scale back to 1.
		Run(counter, 0.2f);
		Assert.Equal("10", counter.label.text);
		Assert.Equal(1.05f, counter.label.transform.localScale.x, 3);
		Run(counter, 0.8f);
		Assert.Equal("52", counter.label.text);
		Assert.Equal(1.1f, counter.label.transform.localScale.x, 3);
		Run(counter, 1.1f);
		Assert.Equal("105", counter.label.text);
		Assert.Equal(1f, counter.label.transform.localScale.x);
	}

	[Fact]
	public void CounterShowsThousandsFromOneMillionInItsFormat() {
		var counter = new Label_Counter(new GameObject("Counter").AddComponent<UILabel>());
		counter.SetValueDirectly(999999);
		Assert.Equal("999999", counter.label.text);
		counter.SetStringFormat("Gold {0}");
		// From one million the value is shown in whole thousands, cut down: 1234567 becomes 1234k,
		// placed in the format.
		counter.SetValueDirectly(1234567);
		Assert.Equal("Gold 1234k", counter.label.text);
	}

	[Fact]
	public void DelayedCountGoesToTheSavedGoldOnceTheDelayIsOver() {
		// Clears saved data itself, since this test does not go through Game.Load.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("Gold", "1500");
		var counter = new Label_Counter(new GameObject("Counter").AddComponent<UILabel>());
		counter.SetValueDirectly(500);
		// Nothing changes during the 0.5-second delay; after it the counter goes to the Gold saved
		// in PlayerPrefs, 1500.
		counter.StartDelayUpdate(0.5f);
		Run(counter, 0.4f);
		Assert.Equal("500", counter.label.text);
		Run(counter, 1.2f);
		Assert.Equal("1500", counter.label.text);
	}
}
