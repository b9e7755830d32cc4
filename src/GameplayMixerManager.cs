/*
 * Singleton holding an AudioMixer and wrapping it in an AudioMixerServer, which is created,
 * subscribed and refreshed in that order during InitInternal and unsubscribed when this object is
 * destroyed.
 */
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Audio;

public class GameplayMixerManager : UnityAutoSingleton<GameplayMixerManager, UnityAutoSingleton.ImmortalAspect, GameplayMixerManager.ResourceAspect>
{
    public class ResourceAspect : UnityAutoSingleton.IResourceAspect
    {
        public string path { get { return "Prefabs/Managers/GameplayMixerManager"; } }
    }

    [SerializeField]
    private AudioMixer _mixer;

    private AudioMixerServer _server;
    public AudioMixerServer server { get { return _server; } }

    public AudioMixer mixer { get { return _mixer; } }

    void Start()
    {
        Init();
    }

    protected override void InitInternal()
    {
        base.InitInternal();

        _server = new AudioMixerServer(_mixer);
        _server.Subscribe();
        _server.Refresh();
    }

    protected override void OnDestroyInternal()
    {
        base.OnDestroyInternal();

        // _server stays null if InitInternal never ran, so this check avoids a null dereference on
        // destroy.
        if (_server != null)
        {
            _server.Unsubscribe();
        }
    }
}
