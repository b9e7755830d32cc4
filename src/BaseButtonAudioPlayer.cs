/*
 * Hooks a subclass's OnButton handler to the Button on the same object, which is captured in Awake
 * and linked or unlinked with the component's enable state.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public abstract class BaseButtonAudioPlayer : BaseUIAudioPlayer
{
    [SerializeField]
    protected Audio.Internal.UIAudioSettings _settings = Audio.Internal.UIAudioSettings.Default;
    [SerializeField]
    protected AudioClip _pressAudio;

    private Button _button;

    public AudioClip pressAudio { get { return _pressAudio; } set { _pressAudio = value; } }

    /// <summary>
    /// Each call adds another listener, so calling it while already enabled makes OnButton run
    /// twice per click.
    /// </summary>
    public override void LinkSelectable()
    {
        _button.onClick.AddListener(OnButton);
    }

    protected override void UnlinkSelectable()
    {
        _button.onClick.RemoveListener(OnButton);
    }

    protected override void CaptureSelectable()
    {
        _button = GetComponent<Button>();
    }

    protected abstract void OnButton();
}
