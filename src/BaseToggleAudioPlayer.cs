/*
 * Connects the Toggle on the same object to OnToggle, which receives the new value on each change;
 * the toggle is captured in Awake, linked on enable and unlinked on disable.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public abstract class BaseToggleAudioPlayer : BaseUIAudioPlayer
{
    /// <summary>
    /// Separate settings and clips for turning on and for turning off, chosen by subclasses from
    /// the state passed to OnToggle.
    /// </summary>
    [SerializeField]
    protected Audio.Internal.UIAudioSettings _onSettings = Audio.Internal.UIAudioSettings.Default;
    [SerializeField]
    protected Audio.Internal.UIAudioSettings _offSettings = Audio.Internal.UIAudioSettings.Default;
    [SerializeField]
    protected AudioClip _onAudio;
    [SerializeField]
    protected AudioClip _offAudio;

    protected Toggle _toggle;

    public AudioClip onAudio { get { return _onAudio; } set { _onAudio = value; } }
    public AudioClip offAudio { get { return _offAudio; } set { _offAudio = value; } }

    public override void LinkSelectable()
    {
        _toggle.onValueChanged.AddListener(OnToggle);
    }

    protected override void UnlinkSelectable()
    {
        _toggle.onValueChanged.RemoveListener(OnToggle);
    }

    protected override void CaptureSelectable()
    {
        _toggle = GetComponent<Toggle>();
    }

    protected abstract void OnToggle(bool state);
}
