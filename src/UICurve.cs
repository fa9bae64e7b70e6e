/*
 * Holds shared animation curves, lazily loaded from the UICurve prefab in Resources and cached in
 * a static field on first access.
 */
using UnityEngine;

public class UICurve : MonoBehaviour {
  static UICurve instance;
  public static UICurve GetCurve {
    get {
      if (instance == null) {
        instance = (Resources.Load("UICurve") as GameObject).GetComponent<UICurve>();
      }
      return instance;
    }

  }

  public AnimationCurve scalePopup;
        public AnimationCurve uppperMenu;
        public AnimationCurve swingCurve;





}
