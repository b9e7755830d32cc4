/*
 * Singleton component whose resource aspect names a prefab path; it funnels every Play overload
 * and Click into one UIAudioServer, whose pool of AudioSources is built on this object in
 * InitInternal.
 */
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Audio;

public class GameUIAudioReceiver : UnityAutoSingleton<GameUIAudioReceiver, UnityAutoSingleton.ImmortalAspect, GameUIAudioReceiver.ResourceAspect>
{
    public class ResourceAspect : UnityAutoSingleton.IResourceAspect
    {
        public string path { get { return "Prefabs/Managers/GameUIAudioReceiver"; } }
    }

    private const int kDefaultInitialSourceCount = 4;

    [SerializeField]
    private int _initialSourceCount = kDefaultInitialSourceCount;
    [SerializeField]
    private AudioMixerGroup _mixerGroup;
    [Header("Click"), SerializeField]
    private AudioClip _clickClip;

    [SerializeField]
    private float _clickVolume = 0.7f;

    private UIAudioServer _server = new UIAudioServer();

    /// <summary>
    /// While true, every Play and Click is dropped, not queued.
    /// </summary>
    public bool isLocked
    {
        get { return _server.isLocked; }
        set { _server.isLocked = value; }
    }

    public void Play(AudioClip clip, Audio.Internal.UIAudioSettings settings)
    {
        _server.Play(clip, settings.volume, settings.pitch);
    }

    public void Play(AudioClip clip, float volume = 1.0f, float pitch = 1.0f)
    {
        _server.Play(clip, volume, pitch);
    }

    public void Play(BaseAudioClipPreset clipPreset)
    {
        _server.Play(clipPreset);
    }

    /// <summary>
    /// Only the clip and volume are forwarded, so pitch falls back to 1.
    /// </summary>
    public void Play(UIAudioClip uiClip)
    {
        Play(uiClip.clip, uiClip.volume);
    }

    public void Click()
    {
        _server.Play(_clickClip, _clickVolume);
    }

    /// <summary>
    /// Sources must exist before any unlocked Play with a clip, because the server scans its source
    /// list, which only Init creates.
    /// </summary>
    protected override void InitInternal()
    {
        base.InitInternal();

        _server.Init(_initialSourceCount, _mixerGroup, gameObject);
    }
}
