/*
 * One entry in an arrow selection list: Reset binds an index and click callback, then UpdateInfo
 * reads the saved selection and highest ball to show lock, new and selected states. Clicking a
 * different item clears its new flag and hands the index to the callback.
 */
using UnityEngine;

public class UIArrowItem : MonoBehaviour {
  public UISprite BgSp;
  public UILabel targetLabel;
  public UISprite RightBg;
  public UISprite NewFlag;
  public UISprite LockSp;
  public UILabel DistanceLabel;
  int CurSelect;
  int CurMaxBall;
  int CurIndex;
  public OnclickItem DeleOnClickItem;
  bool IsNewFlag;

  public void Reset(int index, OnclickItem clickfun = null) {
    CurIndex = index;
    DeleOnClickItem = clickfun;
    UpdateInfo();
  }


  public void UpdateInfo() {
    CurSelect = PlayerPrefsManager.GetCurArrow();
    CurMaxBall = PlayerPrefsManager.GetBallMaxID();
    DistanceLabel.text = Singleton<DataCalManager>.Instance.GetName(GameDefine.ArrowUnlocks[CurIndex]);
    IsNewFlag = false;
    targetLabel.text = string.Format("Level {0}", GameDefine.ArrowUnlocks[CurIndex]);
    // Locked while the highest ball is below this arrow's unlock level; the new flag is only
    // checked once unlocked.
    if (CurMaxBall < GameDefine.ArrowUnlocks[CurIndex]) {
      targetLabel.color = new Color(1, 0.96470588235294f, 0);
      targetLabel.SetDimensions(79, 18);
      LockSp.alpha = 1;
      NewFlag.alpha = 0;
    } else {
      targetLabel.color = Color.white;
      targetLabel.SetDimensions(116, 18);
      LockSp.alpha = 0;
      if (PlayerPrefsManager.IsNewArrow(CurIndex)) {
        NewFlag.alpha = 1;
        IsNewFlag = true;
      } else {
        NewFlag.alpha = 0;
      }
    }

    // Index 0 has no distance label or right background.
    if (CurIndex == 0) {
      DistanceLabel.enabled = false;
      RightBg.alpha = 0;
    }else {
      DistanceLabel.enabled = true;
      RightBg.alpha = 1;
    }

    ChangeSelectBg(CurSelect);
  }


  public delegate void OnclickItem(int index);
  public void OnClickItem() {
    // Clicking the already selected item does nothing, not even the sound.
    if (CurIndex == CurSelect) {
      return;
    }
    MonoSingleton<SoundManager>.Instance.PlayButtonEffect();
    if (IsNewFlag) {
      IsNewFlag = false;
      // Runs once per item, since IsNewFlag is cleared just before.
      PlayerPrefsManager.SetArrowValue(CurIndex);
      NewFlag.alpha = 0;
      MyFlurry.ArrowSelect(CurIndex);
    }
    if (DeleOnClickItem != null) {
      DeleOnClickItem(CurIndex);
    }
  }


  public void ChangeSelectBg(int select) {
    // Stores the selection so a later click on the same index is ignored.
    CurSelect = select;
    if (select == CurIndex) {
      BgSp.spriteName = "ball_select";
    } else {
      if(CurMaxBall < GameDefine.ArrowUnlocks[CurIndex]) {
        BgSp.spriteName = "ball_bg";
      } else {
        BgSp.spriteName = "ball_bg";
      }
    }
  }
}
