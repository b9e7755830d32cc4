/*
 * Backlight button wrapping a Unity Button. Accessibility is the button's interactable flag, and
 * setting it also toggles raycast targeting on a graphic, so a locked button stops receiving
 * pointer events. Press invokes onClick only while interactable.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class UIBacklightButton :
    BaseBacklightButton
{
    [SerializeField]
    [FormerlySerializedAs("button")]
    protected Button _button;

    [SerializeField]
    [Optional]
    private Graphic _raycastGraphic;

    public Button button { get { return _button; } }

    public override bool isAccessible
    {
        get { return _button.interactable; }
        protected set
        {
            CaptureRaycastGraphic();
            _raycastGraphic.raycastTarget = value;
            _button.interactable = value;
        }
    }

    public override void Press()
    {
        if (isAccessible)
        {
            _button.onClick.Invoke();
        }
    }

    /// <summary>
    /// Falls back to the button's target graphic, then to a Graphic on the button's object, and
    /// stores the result as the target graphic.
    /// </summary>
    private void CaptureRaycastGraphic()
    {
        if (null == _raycastGraphic)
        {
            _raycastGraphic = _button.targetGraphic;
            if (null == _raycastGraphic)
            {
                _raycastGraphic = _button.GetComponent<Graphic>();
                _button.targetGraphic = _raycastGraphic;
            }
        }
    }
}
