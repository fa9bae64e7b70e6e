/*
 * Loads a UI prefab by name from the Resources folder Prefabs/UI.
 */
using UnityEngine;

public static class ResourcesManager {
	public static GameObject GetPrefab(string name) {
		return Resources.Load("Prefabs/UI/" + name) as GameObject;
	}
}
