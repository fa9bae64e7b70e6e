using UnityEngine;

public static class Tools {
	/// <summary>Whether the pointer is on a UI object, which then takes the touch.</summary>
	public static bool IsCurPointOverUI(Vector3 pointerPos) {
		return UICamera.hoveredObject != null;
	}
}
