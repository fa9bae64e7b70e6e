/*
 * Runs a credits popup that fades in a backdrop and scales in its content when shown, and plays
 * both tweens in reverse when hidden. Tapping the backdrop hides it. When the reversed scale tween
 * finishes, the popup deactivates itself and re-enables the panels that PopupShow disabled.
 */
using UnityEngine;

public class UI_Credits : UI_Popup
{
    public TweenAlpha backTween;

    public TweenScale scaleTween;

    public override UIManager.UIType uiType
    {
        get
        {
            return UIManager.UIType.Credits;
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Init()
    {
        // Init hooks the finish callback once, so every later show or hide is handled by
        // OnScaleTweenFinished.
        scaleTween.animationCurve = UICurve.GetCurve.uppperMenu;
        UIEventListener.Get(backTween.gameObject).RegisterButtonMethod(PopupHide, uiType, false);
        scaleTween.SetOnFinished(OnScaleTweenFinished);
    }

    private void OnScaleTweenFinished()
    {
        // Only the reverse finish acts. The forward finish at the end of PopupShow is ignored.
        if (scaleTween.direction == AnimationOrTween.Direction.Reverse)
        {
            UnityVersionUtil.SetActiveRecursive(base.gameObject, false);
            MonoSingleton<UIManager>.Instance.HidePopupEnabledOtherPanel();
        }
    }

    public override void PopupShow(GameObject button)
    {
        base.PopupShow(button);
        // The popup is activated before its tweens play, because a tween on an inactive object
        // would not advance.
        UnityVersionUtil.SetActiveRecursive(base.gameObject, true);
        backTween.PlayForward();
        scaleTween.PlayForward();
        MonoSingleton<UIManager>.Instance.ShowPopupDisabledOtherPanel(uiType);
    }

    public override void PopupHide(GameObject button)
    {
        base.PopupHide(button);
        backTween.PlayReverse();
        scaleTween.PlayReverse();
    }
}
