/*
 * Animates a UILabel's number toward a target: SetLabelChangeEffect starts a timer whose ticks
 * lerp from the shown value and pulse the label's scale, and StartDelayUpdate waits before
 * counting to the stored gold. The owner must call LabelCounterUpdate every frame, as it alone
 * feeds Time.deltaTime to both timers.
 */
using UnityEngine;

public class Label_Counter  {

  public UILabel label;
  Timer timer;
  Timer DelayTimer;
  string format;
  bool isFormat;
  long curCount;
  long targetCount;
  long goldValueToInt;
  float CHANGE_TIME = 1f;
  float curTime;
  bool isChangingValue;
  bool isDelayChanging;
  const float BIGGER_NORMALIZED_TIME = 0.2f;//变大应占的时间比例
  const float STAY_NORMALIZED_TIME = 0.8f;//在最大时占的时间比例
  const float SMALLER_NORMALIZED_TIME = 1f;
  const int MIN_NUM_CHANGE_K = 1000000;
  float bigger_ratio = 0.1f;//变大的比例

  public Label_Counter(UILabel label) {
    this.label = label;
    timer = new Timer();
    timer.OnTimeChange =UpdateGoldWithTime;
    timer.OnTimeUp = UpdateGoldFinished;
    DelayTimer = new Timer();
    DelayTimer.OnTimeUp = DelayUpdateGold;
  }
  void UpdateGoldWithTime(float curTime) {
    // Mathf.Lerp clamps the fraction to 0..1, so the value never passes targetCount.
    goldValueToInt = (long)Mathf.Lerp(curCount, targetCount, curTime/CHANGE_TIME);
    if (isFormat) {
      label.text = string.Format(format, ChangeNumToString(goldValueToInt));
    } else {
      label.text = ChangeNumToString(goldValueToInt);
    }

    float ratio = curTime/CHANGE_TIME;
    // With bigger_ratio 0.1, ratio 0.1 gives scale 1.05; ratio 0.9 in the last phase also gives
    // 1.05, shrinking to 1 at the end.
    if (ratio < BIGGER_NORMALIZED_TIME) {
      label.transform.localScale = Vector3.one*(1+ratio/BIGGER_NORMALIZED_TIME*bigger_ratio);
    }
    else if (ratio < STAY_NORMALIZED_TIME) {
      label.transform.localScale = Vector3.one*(1+bigger_ratio);
    }
    else {
      label.transform.localScale = Vector3.one*(1+(1-ratio)/(SMALLER_NORMALIZED_TIME-STAY_NORMALIZED_TIME)*bigger_ratio);
    }

  }
  void UpdateGoldFinished() {
    // Forces the final frame at the full time so the label shows targetCount exactly, then the
    // scale is restored.
    UpdateGoldWithTime(CHANGE_TIME);
    isChangingValue = false;
    label.transform.localScale = Vector3.one;
  }

  public void StartDelayUpdate(float delaytime) {
    isDelayChanging = true;
    DelayTimer.SetTimerStart(delaytime,true);
  }
  void DelayUpdateGold() {
    isDelayChanging = false;
    SetLabelChangeEffect(PlayerPrefsManager.Gold, 1);
  }

  public void SetLabelChangeEffect(long target, float time) {
    
    // Starts from the value currently shown, so a new call mid-animation continues from where the
    // count is.
    curCount = goldValueToInt;
    targetCount = target;
    CHANGE_TIME = time;
    timer.SetTimerStart(time,true);
    isChangingValue =true;
  }
  public void SetBiggerRatio(float ratio) {
    bigger_ratio = ratio;
  }

  public void LabelCounterUpdate() {
    if (isChangingValue) {
      timer.TimerUpdate(Time.deltaTime);
    }
    if (isDelayChanging) {
      DelayTimer.TimerUpdate(Time.deltaTime);
    }
  }
  public void SetStringFormat(string format) {
    isFormat = true;
    this.format = format;
  }
  public void SetValueDirectly(long targetValue) {

    curCount = targetValue;
    // Also updates goldValueToInt so the next animation starts from this value.
    goldValueToInt = targetValue;
    if (isFormat) {
      label.text = string.Format(format, ChangeNumToString(goldValueToInt));
    } else {
      label.text = ChangeNumToString(goldValueToInt);
    }
    
  }




  public static string ChangeNumToString(long num) {
    // 1234567 becomes "1234k" by integer division; anything under 1000000 prints in full.
    if (num < MIN_NUM_CHANGE_K) {
      return num.ToString();
    }
    return (num/1000).ToString()+"k";
  }
}
