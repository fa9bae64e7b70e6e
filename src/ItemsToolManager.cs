using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The items lying on the road; those taken are shown again when their segment is reused.
/// </summary>
public class ItemsToolManager : SingletonUnity<ItemsToolManager> {
	public List<GameObject> groundItems = new List<GameObject>();

	public void EnableDisGroundItem() {
		for (int i = 0; i < groundItems.Count; i++) {
			UnityVersionUtil.SetActiveRecursive(groundItems[i], true);
		}
	}
}
