using UnityEngine;

/// <summary>
/// A trigger on a road segment; SetEnable arms it again when the segment is reused.
/// </summary>
public class CheckOnCollision : MonoBehaviour {
	public void SetEnable() {
		enabled = true;
	}
}
