/*
 * Scales the object by screen aspect times ScreenRatio, capped at 1, and redoes it on each NGUI
 * resize; OnDestroy unsubscribes.
 */
using UnityEngine;


public class ScaleUI : MonoBehaviour {

  const float ScreenRatio = 1.6666666f;
  // Use this for initialization
  void Awake() {
    // A 1080×1920 screen gives 0.5625 × 1.6666666 ≈ 0.94.
    transform.localScale = Vector3.one*Mathf.Clamp01((float)Screen.width/Screen.height*ScreenRatio);
    UICamera.onScreenResize += ScreenSizeChanged;
  }


  void OnDestroy() {
    UICamera.onScreenResize -= ScreenSizeChanged;
  }

  void ScreenSizeChanged() {
    transform.localScale = Vector3.one*Mathf.Clamp01((float)Screen.width/Screen.height*ScreenRatio);
  }
}
