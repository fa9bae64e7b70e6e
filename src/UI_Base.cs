/*
 * Base classes for UI screens: Awake runs each subclass's Init, and popups register PopupHide as a
 * back listener when shown.
 */
using UnityEngine;

public abstract class UI_Base : MonoBehaviour
{

    public abstract UIManager.UIType uiType { get; }

    protected abstract void Init();

    protected virtual void Awake() {

        Init();



    }
    public virtual void ResetUI() {

    }

}
public abstract class UI_Normal : UI_Base
{
}
public abstract class UI_Popup : UI_Base {
    public virtual void PopupShow(GameObject button) {
        MonoSingleton<UIManager>.Instance.PushBackListner(PopupHide);
    }
    public virtual void PopupHide(GameObject button) {
        // A null button skips removing the top back listener.
        if (button != null) {
            MonoSingleton<UIManager>.Instance.RemoveTopBackListner();
        }
    }
}
