/*
 * Shows a best-distance flag: ShowBest moves it 0.5 above the saved max-distance point and stores
 * that spot, and UpdatePos, ignored while hidden, lowers it from there.
 */
using UnityEngine;

public class BestFlagObj : MonoBehaviour {

	 Transform m_tra;

	 public UILabel disLabel;
	 Vector3 vPos;
  Vector3 OPos;
	 Camera MainCam;
  bool isShow;

	// Use this for initialization
	void  Awake() {
		if(m_tra == null)
			m_tra = transform;

		MainCam = Camera.main;
	}
	
	public void ShowBest() {
		NGUITools.SetActive(this.gameObject, true);
		disLabel.text = PlayerPrefsManager.MaxDistance.ToString()+ "m";
		m_tra.position = PlayerPrefsManager.GetMaxDistancePos() + Vector3.up*0.5f;
    OPos = m_tra.position;
    isShow = true;
	}
	public void HideBest() {
    isShow = false;
		NGUITools.SetActive(this.gameObject, false);
	}

  public void UpdatePos(float EularRatio) {
    if (!isShow) {
      return;
    }
    vPos = MainCam.WorldToScreenPoint(OPos);
    // Depth 29 gives ratio 0.5, so the flag drops 0.25 × EularRatio below OPos.
    float ratio = vPos.z/58;
    m_tra.position = OPos - Vector3.up*ratio*ratio*EularRatio;
  }
}
