using UnityEngine;

/// <summary>
/// The ball: its body, and the chosen ball's model, loaded as SwingController loads an arrow.
/// </summary>
public class Ball : MonoBehaviour {
	public Rigidbody ballRigid;

	private GameObject ballModel;

	private int curBallId = -1;

	public void ChangeBall(int id) {
		if (curBallId == id) {
			return;
		}
		curBallId = id;
		GameObject go = Instantiate(Resources.Load("Prefabs/Ball/" + DataManager.GetBallDataById(id.ToString()).Name)) as GameObject;
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		if (ballModel != null) {
			Destroy(ballModel);
		}
		ballModel = go;
	}
}
