/*
 * Per-segment helper for RoadManager. reset re-enables every listed CheckOnCollision, and
 * HideHideObjs and ShowHideObjs switch the HideObjs entries off and on: off when a road is loaded
 * or reset, on when a segment is recycled.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class RoadPart : MonoBehaviour {
	
	public List<CheckOnCollision> CheckOnCollisionList = new List<CheckOnCollision>();

	public List<GameObject> HideObjs = new List<GameObject>();

	private void Awake() {
		// Runs in the editor too. It fills the list only when it is empty, searching all children,
		// including inactive ones.
		if (Application.isEditor && CheckOnCollisionList.Count == 0) {
			Transform[] childTransforms = this.gameObject.GetComponentsInChildren<Transform>(true);
			for (int i = 0; i < childTransforms.Length; i++) {
				CheckOnCollision checkOC = childTransforms[i].GetComponent<CheckOnCollision>();
				if (checkOC != null) {
					CheckOnCollisionList.Add(checkOC);
				}
			}
		}
	}
	//重置道路
	public void reset() {
		for (int i = 0; i < CheckOnCollisionList.Count; i++) {
			CheckOnCollisionList[i].SetEnable();
		}
	}
	//隐藏显示
	public void HideHideObjs () {
		for (int i = 0; i < HideObjs.Count; i++) {
			UnityVersionUtil.SetActiveRecursive(HideObjs[i], false);
		}
	}
	//显示隐藏
	public void ShowHideObjs() {
		for (int i = 0; i < HideObjs.Count; i++) {
			UnityVersionUtil.SetActiveRecursive(HideObjs[i], true);
		}
	}
}
