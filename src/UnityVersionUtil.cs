/*
 * Wraps GameObject.SetActive and activeSelf; the children's own flags are left unchanged.
 */
using UnityEngine;

public static class UnityVersionUtil {
	public static void SetActiveRecursive(GameObject go, bool state) {
		go.SetActive(state);
	}

	public static bool IsActive(GameObject go) {
		return go.activeSelf;
	}
}
