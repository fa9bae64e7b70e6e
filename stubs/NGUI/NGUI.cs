// Stand-in for NGUI: widgets, tweens, event listeners, the UI camera, the scroll view and the grid,
// as far as the scripts call them. Nothing is drawn; the host's "show" reads their state.
using UnityEngine;

namespace AnimationOrTween {
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}

public class EventDelegate {
	public delegate void Callback();
}

public static class NGUITools {
	public static void SetActive(GameObject go, bool state) {
		go.SetActive(state);
	}
}

public abstract class UIRect : MonoBehaviour {
	public abstract float alpha { get; set; }

	/// <summary>The nearest widget above this one.</summary>
	public UIRect parent {
		get {
			for (Transform t = transform.parent; t != null; t = t.parent) {
				UIRect rect = t.GetComponent<UIRect>();
				if (rect != null) {
					return rect;
				}
			}
			return null;
		}
	}
}

public class UIWidget : UIRect {
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public override float alpha {
		get { return color.a; }
		set { color.a = value; }
	}

	public void SetDimensions(int w, int h) {
		width = w;
		height = h;
	}

	/// <summary>Puts the widget on whole pixels.</summary>
	public void MakePixelPerfect() {
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
	public string spriteName = "";
}

/// <summary>
/// Plays from 0 to 1 (forward) or back over duration seconds along animationCurve while enabled, then
/// disables itself and calls the finished callback.
/// </summary>
public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	float factor;
	EventDelegate.Callback onFinished;

	public AnimationOrTween.Direction direction { get; private set; } = AnimationOrTween.Direction.Forward;

	public void SetOnFinished(EventDelegate.Callback del) {
		onFinished = del;
	}

	public void PlayForward() {
		direction = AnimationOrTween.Direction.Forward;
		enabled = true;
	}

	public void PlayReverse() {
		direction = AnimationOrTween.Direction.Reverse;
		enabled = true;
	}

	public void ResetToBeginning() {
		factor = direction == AnimationOrTween.Direction.Forward ? 0f : 1f;
		OnUpdate(animationCurve.Evaluate(factor));
	}

	public void PlayFowardFromBeginning() {
		direction = AnimationOrTween.Direction.Forward;
		ResetToBeginning();
		PlayForward();
	}

	void Update() {
		factor = Mathf.Clamp01(factor + (int)direction * Time.deltaTime / duration);
		OnUpdate(animationCurve.Evaluate(factor));
		if (factor == (direction == AnimationOrTween.Direction.Forward ? 1f : 0f)) {
			enabled = false;
			if (onFinished != null) {
				onFinished();
			}
		}
	}

	protected abstract void OnUpdate(float value);
}

public class TweenPosition : UITweener {
	public Vector3 from, to;

	protected override void OnUpdate(float value) {
		transform.localPosition = from + (to - from) * value;
	}
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void OnUpdate(float value) {
		transform.localScale = from + (to - from) * value;
	}
}

public class TweenAlpha : UITweener {
	public float from = 1f, to = 1f;

	protected override void OnUpdate(float value) {
		GetComponent<UIRect>().alpha = from + (to - from) * value;
	}
}

public class TweenColor : UITweener {
	public Color from = Color.white, to = Color.white;

	protected override void OnUpdate(float value) {
		GetComponent<UIWidget>().color = new Color(from.r + (to.r - from.r) * value, from.g + (to.g - from.g) * value,
			from.b + (to.b - from.b) * value, from.a + (to.a - from.a) * value);
	}
}

public class UIEventListener : MonoBehaviour {
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	/// <summary>The button goes back to scale 1 when released, whatever it was before the press.</summary>
	public bool isNormalScale;

	public static UIEventListener Get(GameObject go) {
		return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
	}
}

/// <summary>
/// Sends the frame's click to the UI object under it (press, release, click), and raises
/// onScreenResize when the screen's size changes.
/// </summary>
public class UICamera : MonoBehaviour {
	public delegate void OnScreenResize();

	public static OnScreenResize onScreenResize;
	int width, height;

	public static GameObject hoveredObject { get { return Player.pointerObject; } }

	void Awake() {
		width = Screen.width;
		height = Screen.height;
	}

	void Update() {
		if (width != Screen.width || height != Screen.height) {
			width = Screen.width;
			height = Screen.height;
			if (onScreenResize != null) {
				onScreenResize();
			}
		}
		GameObject target = hoveredObject;
		UIEventListener listener = target == null ? null : target.GetComponent<UIEventListener>();
		if (listener != null && Input.GetMouseButtonDown(0)) {
			if (listener.onPress != null) {
				listener.onPress(target, true);
				listener.onPress(target, false);
			}
			if (listener.onClick != null) {
				listener.onClick(target);
			}
		}
	}
}

public class UIScrollView : MonoBehaviour {
	Vector3 startPosition;

	void Awake() {
		startPosition = transform.localPosition;
	}

	public void MoveRelative(Vector3 relative) {
		transform.localPosition += relative;
	}

	/// <summary>Back to the top of the content.</summary>
	public void ResetPosition() {
		transform.localPosition = startPosition;
	}
}

public class UIScrollBar : MonoBehaviour {
	public float value;
}

public class UIDragScrollView : MonoBehaviour {
	public UIScrollView scrollView;
	bool pressed;

	public void OnPress(bool isPressed) {
		pressed = isPressed;
	}

	public void OnDrag(Vector2 delta) {
		if (pressed) {
			scrollView.MoveRelative(new Vector3(0f, delta.y));
		}
	}
}

/// <summary>Lays its active children out in rows of maxPerLine, top left first.</summary>
public class UIGrid : MonoBehaviour {
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 1;

	public void Reposition() {
		int i = 0;
		for (int c = 0; c < transform.childCount; c++) {
			Transform child = transform.GetChild(c);
			if (child.gameObject.activeSelf) {
				child.localPosition = new Vector3(i % maxPerLine * cellWidth, -(i / maxPerLine) * cellHeight, 0f);
				i++;
			}
		}
	}
}
