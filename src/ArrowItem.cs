using UnityEngine;

/// <summary>
/// An arrow model; arrowtra is the part that swings.
/// </summary>
public class ArrowItem : MonoBehaviour {
	public Transform arrowtra;
}
