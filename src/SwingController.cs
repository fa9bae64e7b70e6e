/*
 * Swings the aiming arrow back and forth until the player taps, then rates the stop angle and
 * turns it into a launch force. While isSwingNow is set, FixedUpdate samples swingCurve over a
 * two-second cycle. Update watches for a tap outside the UI, which clears the flag, starts the run
 * and raises EvaluateHandler and InputHandler. GetInputEvaluate and GetForce then read the frozen
 * curNormalizedValue and curEulerAngle, and ResetSwingController starts a new swing.
 */
using UnityEngine;

public class SwingController : MonoSingleton<SwingController> {
                                                  
	public const float PERFECT_EULAR = 1.7111111f;

	public const float GREAT_EULAR = 12.222222f;

	private const float HALF_OF_MAX_ANGLE = 22;
	
	private const float minForce = 2000f;

	private const float maxForce = 3500f;

	private const float maxAngle = 22f;

	private const float minAngle = -22f;

	private const float SWING_ONE_CIRCULATION_TIME = 2f;

	private Vector3 curEulerAngle = Vector3.zero;
    
	private bool isSwingNow = true;
	//武器本身
	public GameObject ArrowParentObj;

	/// <summary>
	/// Starts at -1 so the ChangeArrow call in InitArrow always loads a prefab.
	/// </summary>
	private int CurArrowIndex = -1;

	private CameraController camController;

	private AnimationCurve swingCurve;

	private static readonly Vector3 fixedForceAngle = new Vector3(0, 0.5f, 1f);

	private Vector3 forceAngle = fixedForceAngle;
    
	private float StrengthValueRatio = 3.92f;

	public Transform ArrowTra;
    
	private float curTimer;

	private float curNormalizedValue;

	
	public event Void_EularDetection_Delegate EvaluateHandler;

	public event Void_None_Delegate InputHandler;
	
	protected override void Awake() {
        base.Awake();
	}

	protected override void Init() {
		camController = MonoSingleton<GameController>.Instance.camController;
		// 武器初始化
		swingCurve = UICurve.GetCurve.swingCurve;
		InitArrow();
	}

	private void InitArrow()
    {
        PlayerPrefsManager.GetArrowValue();
		CurArrowIndex = -1;
		ChangeArrow(PlayerPrefsManager.GetCurArrow());
	}

	public void ChangeArrow(int index)
    {
		// Asking for the current arrow again does nothing.
		if (CurArrowIndex == index)
        {
			return;
		}
		CurArrowIndex = index;
		GameObject go = Instantiate(Resources.Load("Prefabs/Arrow/Arrow" + index)) as GameObject;
		ArrowItem arrow = go.GetComponent<ArrowItem>();
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localEulerAngles = Vector3.zero;
		ArrowTra = arrow.arrowtra;
		// The old arrow is deactivated and destroyed only after the new one is parented in place.
		if (ArrowParentObj != null) {
			UnityVersionUtil.SetActiveRecursive(ArrowParentObj.gameObject, false);
			Destroy(ArrowParentObj);
		}
		ArrowParentObj = go;
	}
	
	void FixedUpdate() {
		// InputListner clears isSwingNow on a click, which freezes the arrow at the angle where
		// it was tapped.
		if (isSwingNow) {
			curEulerAngle = ChangeEularWithinLimit();
			ArrowTra.localEulerAngles = curEulerAngle;
		}
	}

	// The tap is read every frame, since a frame may pass with no fixed step to see it.
	void Update() {
		if (isSwingNow) {
			InputListner();
		}
	}

	public void SetObjectActive(bool enabled) {
		UnityVersionUtil.SetActiveRecursive(ArrowParentObj, enabled);
	}

	private Vector3 ChangeEularWithinLimit()
    {
		// Wraps the timer so the curve repeats every two seconds.
		if (curTimer >= SWING_ONE_CIRCULATION_TIME) {
			curTimer -= SWING_ONE_CIRCULATION_TIME;
		}

		curNormalizedValue = swingCurve.Evaluate(curTimer / SWING_ONE_CIRCULATION_TIME);

        // Inside FixedUpdate, Time.deltaTime is the fixed step.
        curTimer += Time.deltaTime;

		// The curve output is scaled by 22 about Y, so a value of 0.5 gives 11 degrees.
		return curNormalizedValue * HALF_OF_MAX_ANGLE * Vector3.up;
    }

	private void InputListner()
    {
        if (Input.GetMouseButtonDown(0) && !Tools.IsCurPointOverUI(Input.mousePosition) && camController.IsNormalCamera) {
			isSwingNow = false;
			GameController.gameState = GameController.GameState.Run;
			if (GameSettingManager.IsGameTestFlag) {
				// In test mode the configured angle replaces wherever the swing stopped.
				curNormalizedValue = SingletonUnity<GameSettingManager>.Instance.SwingAngle / HALF_OF_MAX_ANGLE;
				ArrowTra.localEulerAngles = curNormalizedValue * HALF_OF_MAX_ANGLE * Vector3.up;
			}
			if(EvaluateHandler != null) {
				EvaluateHandler(GetInputEvaluate());
				InputHandler();
				MyFlurry.swing_angle((int)curEulerAngle.y);
			}
		}
	}

	private EularEvaluation GetInputEvaluate()
    {
		float curEulerValue = curEulerAngle.y;

		if (GameSettingManager.IsGameTestFlag) {
			curEulerValue = curNormalizedValue * HALF_OF_MAX_ANGLE;
		}
		float curEulerAbsValue = Mathf.Abs(curEulerValue);
		// An absolute angle below PERFECT_EULAR is Perfect; every other angle comes back as
		// Normal.
		if (curEulerAbsValue < PERFECT_EULAR) {
			return EularEvaluation.Perfect;
		} else if (curEulerAbsValue < GREAT_EULAR) {
			return EularEvaluation.Normal;
		} else {
			return EularEvaluation.Normal;
		}
    }

	public void ResetSwingController()
    {
		isSwingNow = true;
		ArrowTra.localEulerAngles = Vector3.zero;
		curTimer = 0f;
		// A GetForce call before the next stop would use the minAngle end: a horizontal angle of
		// -22 and a base force of 2000.
		curNormalizedValue = -1f;
		curEulerAngle = Vector3.zero;
	}

    public Vector3 GetForce()
    {
		// Maps the stop value from [-1, 1] to [0, 1]. For 0.5 this gives 0.75, a base force of
		// 2750 and a horizontal angle of 11 degrees, so x is 11 / 90, about 0.122.
		float normalizedVerAngle = curNormalizedValue * 0.5f + 0.5f;
        float force = Mathf.Lerp(maxForce, minForce, Mathf.Abs(curNormalizedValue));

		// The base force is scaled by GameController's force times 3.92, then by one plus the
		// power bonus for the highest unlocked ball.
		float strengthValue = MonoSingleton<GameController>.Instance.GetForce() * StrengthValueRatio;
		force *= strengthValue;

		float powerValue = Singleton<DataCalManager>.Instance.GetPowerHit(MonoSingleton<GameController>.Instance.CurUnlockMaxBallId);

		force *= (1 + powerValue);

		float horizontalAngle = Mathf.Lerp(minAngle, maxAngle, normalizedVerAngle) / 90f;
        forceAngle = fixedForceAngle;
        forceAngle.x = horizontalAngle;
		float curVelocity = 1f;

		// Each call that rates Perfect adds one to the mission counter, so two calls for one shot
		// count twice.
		if (GetInputEvaluate() == EularEvaluation.Perfect) {
			MonoSingleton<GameController>.Instance.CurMissionManager.UpdateMissionValue(GameDefine.MISSIONTYPE.PERFECT_TIMES, 1);
		}
		return forceAngle.normalized * force * curVelocity;
    }
}
