/*
 * Chooses, once in Awake, the clip container tied to the current scene name, then on each Play
 * puts that container's randomClip on the source.
 */
using UnityEngine;

public class SceneRandomAudioClipPlayer : RandomPitchAudioClipPlayer
{
    [SerializeField]
    private SceneRandomAudioClipContainer _sceneContainer;

    private RandomAudioClipContainer _targetContainer;

    protected void Awake()
    {
        CaptureTargetContainer();
    }

    public override void Play()
    {
        _source.clip = _targetContainer.randomClip;
        base.Play();
    }

    private void CaptureTargetContainer()
    {
        var currSceneName = SceneLoadManager.I.currentSceneName;
        _sceneContainer.TryGet(currSceneName, out _targetContainer);
    }
}
