/*
 * Drives the juicer, which reacts to bumper-type damagers it touches. A Totem damager with a
 * CactusTotemObstacle has its totem performed and plays the Full animation. About one second later
 * it plays the Hide animation and raises onUnuse. Any other bumper damager raises onUnuse at once.
 * A Totem without that component does nothing. Use and Unuse set the "Use" bool, and Use also
 * plays the sound.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

public class JuicerModificatorHolder : BaseModificatorHolder
{
    #region Fields

    private static readonly int kUseBoolHash = Animator.StringToHash("Use");
    private static readonly int kFullTriggerHash = Animator.StringToHash("Full");
    private static readonly int kHideTriggerHash = Animator.StringToHash("Hide");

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
        get { return ModificatorHolder.Juicer; }
    }

    #endregion Properties

    #region MonoBehavior

    private void OnTriggerEnter2D(Collider2D other)
    {
        IVehicleDamager damager = VehicleDamagerHelper.GetVehicleDamager(other);

        // The null check comes first, so IsBumper is only asked about an actual damager.
        if (null != damager && VehicleDamagerHelper.IsBumper(damager))
        {
            if (damager.damagerType == DamagerType.Totem)
            {
                CactusTotemObstacle totem = other.GetComponent<CactusTotemObstacle>();
                if (null != totem)
                {
                    totem.Perform();
                    Full();
                }
            }
            else
                onUnuse.InvokeSafe();
        }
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

    private void Full()
    {
        _animator.SetTrigger(kFullTriggerHash);
        // The delay gives the Full animation time to play before Hide runs.
        this.Invoke(Hide, 1.0f);
    }

    private void Hide()
    {
        _animator.SetTrigger(kHideTriggerHash);
        onUnuse.InvokeSafe();
    }

    #endregion Methods
}
