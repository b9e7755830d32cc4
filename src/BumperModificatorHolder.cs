/*
 * Plays the bumper's sound and toggles its "Use" animator bool. When its trigger collider touches
 * something VehicleDamagerHelper counts as a bumper, it raises onUnuse. It does not unuse itself,
 * so a subscriber has to call Unuse to clear the animation.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

public class BumperModificatorHolder : BaseModificatorHolder
{
    #region Fields

    private static readonly int kUseBoolHash = Animator.StringToHash("Use");

    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private AudioSource _usageAudio;

    #endregion Fields

    #region Events

    public event Action onUnuse;

    #endregion Events

    #region Properties

    public override ModificatorHolder type
    {
        get { return ModificatorHolder.Bumper; }
    }

    #endregion Properties

    #region MonoBehavior

    /// <summary>
    /// Fires on every qualifying contact, so touching several bumpers raises onUnuse once for each.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (VehicleDamagerHelper.IsBumper(other))
            onUnuse.InvokeSafe();
    }

    #endregion

    #region Methods

    public void Use()
    {
        _usageAudio.Play();
        _animator.SetBool(kUseBoolHash, true);
    }

    public void Unuse()
    {
        _animator.SetBool(kUseBoolHash, false);
    }
    #endregion Methods
}
