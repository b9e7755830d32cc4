/*
 * Plays the jumper's one-shot "Use" trigger and, when present, its sound. Init removes the audio
 * source when the caller says none is wanted, and Use plays audio only if a source remains.
 */
using UnityEngine;

public class JumperModificatorHolder : BaseModificatorHolder
{
    #region Fields

    private static readonly int kUseTriggerHash = Animator.StringToHash("Use");

    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private AudioSource _usageAudio;

    #endregion Fields

    #region Properties

    public override ModificatorHolder type
    {
        get { return ModificatorHolder.Jumper; }
    }

    #endregion Properties

    #region Methods

    public void Init(bool hasAudioSource)
    {
        if (!hasAudioSource && null != _usageAudio)
            Destroy(_usageAudio);
    }

    public void Use()
    {
        if (null != _usageAudio)
            _usageAudio.Play();

        _animator.SetTrigger(kUseTriggerHash);
    }

    #endregion 
}
