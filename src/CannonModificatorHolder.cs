/*
 * Fires the cannon: Use plays the shot sound and sets the one-shot "Use" trigger. The animation's
 * launch event raises onLaunch. Listeners read launchPosition at that moment to spawn whatever is
 * fired from the launch point.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

public class CannonModificatorHolder : BaseModificatorHolder
{
    #region Fields

    private static readonly int kUseTriggerHash = Animator.StringToHash("Use");

    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private AudioSource _audio;
    [SerializeField]
    private Transform _launchPoint;

    #endregion Fields

    #region Events

    public event Action onLaunch;

    #endregion Events

    #region Properties

    public Vector3 launchPosition
    {
        get { return _launchPoint.position; }
    }

    public override ModificatorHolder type
    {
        get { return ModificatorHolder.Cannon; }
    }

    #endregion Properties

    #region Methods

    public void Use()
    {
        _audio.Play();
        _animator.SetTrigger(kUseTriggerHash);
    }

    /// <summary>
    /// Called from the animation, which sets when onLaunch fires relative to the Use call.
    /// </summary>
    private void AnimEvent_Launch()
    {
        onLaunch.InvokeSafe();
    }

    #endregion Methods
}
