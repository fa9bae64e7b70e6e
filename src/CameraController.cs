using UnityEngine;

/// <summary>
/// Follows the ball, from behind and above in the normal view, or close to it in the ball's feature
/// view that the ball picker shows.
/// </summary>
public class CameraController : MonoBehaviour {
	public Vector3 normalOffset = new Vector3(0f, 30f, -60f);

	public Vector3 featureOffset = new Vector3(0f, 2f, -8f);

	private Transform ballTrans;

	public bool IsNormalCamera { get; private set; }

	private void Awake() {
		IsNormalCamera = true;
	}

	private void Start() {
		ballTrans = MonoSingleton<GameController>.Instance.ball.transform;
	}

	private void LateUpdate() {
		transform.position = ballTrans.position + (IsNormalCamera ? normalOffset : featureOffset);
	}

	public void SetBallNormal() {
		IsNormalCamera = true;
	}

	public void SetBallFeature() {
		IsNormalCamera = false;
	}
}
