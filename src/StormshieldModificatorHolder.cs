/*
 * Stormshield holder that toggles the animator's Use flag and raises onUnuse whenever a 2D trigger
 * contact is identified as a bumper.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

public class StormshieldModificatorHolder : BaseModificatorHolder
{
    public event Action onUnuse;

    private static readonly int kUseBoolHash = Animator.StringToHash("Use");

    [SerializeField]
    private Animator _animator;

    public override ModificatorHolder type => ModificatorHolder.Stormshield;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (VehicleDamagerHelper.IsBumper(other))
        {
            // Raised once per contact, so several bumpers raise it several times.
            DelegateUtility.InvokeSafe(onUnuse);
        }
    }

    public void Use()
    {
        _animator.SetBool(kUseBoolHash, true);
    }

    public void Unuse()
    {
        _animator.SetBool(kUseBoolHash, false);
    }
}
