/*
 * Holder that fires a spear after the cannon launches. Use clears the targeting animation flag,
 * subscribes to the cannon's next launch and fires the cannon. On that launch it unsubscribes and
 * tweens the spear from the launch position to the fixed target transform at preset speed. The
 * spear's rigidbody, trigger and particle emission are enabled only while the tween runs. Select
 * and Unselect toggle the targeting animation.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using System;
using UnityEngine;

public class MushroomerModificatorHolder : BaseModificatorHolder
{
    public static event Action onLaunch;

    private static readonly int kIsTargetingBoolHash = Animator.StringToHash("IsTargeting");

    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private CannonModificatorHolder _cannon;
    [SerializeField]
    private ParticleSystem _particleSystem;
    [SerializeField]
    private Transform _spear;
    [SerializeField]
    private Transform _target;
    [SerializeField]
    private MushroomerModificatorPreset _preset;
    [SerializeField]
    private Rigidbody2D _spearRigidbody;
    [SerializeField]
    private Collider2D _spearTrigger;
    private ParticleSystem.EmissionModule _emission;

    public override ModificatorHolder type => ModificatorHolder.Mushroomer;

    private void Awake()
    {
        // The emission module is cached once; setting enabled on it changes the particle system's
        // emission.
        _emission = _particleSystem.emission;
    }

    public void Use()
    {
        _animator.SetBool(kIsTargetingBoolHash, false);
        _cannon.onLaunch +=  OnCannonLaunch;
        _cannon.Use();
    }

    public void Select()
    {
        _animator.SetBool(kIsTargetingBoolHash, true);
    }

    public void Unselect()
    {
        _animator.SetBool(kIsTargetingBoolHash, false);
    }

    private void LaunchSpear()
    {
        var targetPosition = _target.position;
        var launchPosition = _cannon.launchPosition;
        _spear.position = launchPosition;
        var dist = Vector2.Distance(launchPosition, targetPosition);
        // For example, 6 units at speed 12 take 0.5 s.
        var duration = dist / _preset.spearSpeed;
        _spear.DOMove(targetPosition, duration)
            .OnStart(OnLaunch)
            .OnComplete(OnLaunchComplete);

        // The static onLaunch fires when the tween is created, not from its OnStart callback.
        DelegateUtility.InvokeSafe( onLaunch);
    }

    private void OnLaunch()
    {
        _emission.enabled = true;
        _spearRigidbody.simulated = true;
        _spearTrigger.enabled = true;
    }

    private void OnLaunchComplete()
    {
        _emission.enabled = false;
        _spearRigidbody.simulated = false;
        _spearTrigger.enabled = false;
    }

    private void OnCannonLaunch()
    {
        // Removing the handler first makes the subscription one-shot, so each Use fires one spear
        // on the next launch.
        _cannon.onLaunch -=  OnCannonLaunch;
        LaunchSpear();
    }
}
