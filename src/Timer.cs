using System;

/// <summary>
/// Counts to a time as TimerUpdate is fed the frame's seconds: OnTimeChange gets the elapsed time on
/// each update before the end, and OnTimeUp is called once at the end.
/// </summary>
public class Timer {
	public Action<float> OnTimeChange;
	public Action OnTimeUp;
	private float time;
	private float curTime;
	private bool isRunning;

	public void SetTimerStart(float time, bool start) {
		this.time = time;
		curTime = 0f;
		isRunning = start;
	}

	public void TimerUpdate(float deltaTime) {
		if (!isRunning) {
			return;
		}
		curTime += deltaTime;
		if (curTime >= time) {
			isRunning = false;
			if (OnTimeUp != null) {
				OnTimeUp();
			}
		} else if (OnTimeChange != null) {
			OnTimeChange(curTime);
		}
	}
}
