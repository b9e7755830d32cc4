/*
 * Plays a single local jump tween on the target transform, or on this transform when no target is
 * set, every time a kick arrives. Any running jump is killed first, so rapid kicks restart the
 * jump instead of stacking tweens.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class KickableJumper : MonoBehaviour, IKickObserver
{
    private const int   kNumJumps   = 1;

    [SerializeField]
    private float       _duration   = 0.5f;

    [SerializeField]
    private float       _power      = 0.1f;

    [SerializeField]
    private EaseCurve   _ease       = EaseCurve.Default;

    [SerializeField]
    [Optional]
    private Transform   _target;

    private Tween       _tween;
    private Transform   _transform;

    public void Init()
    {
        _transform   = null != _target
                     ? _target
                     : transform;
    }
    
    public void OnKick(IKicker kicker)
    {
        _tween.KillSafe();
        // The jump ends at the current local position, so the object hops up by _power and lands
        // where the jump started.
        _tween       = _transform.DOLocalJump(_transform.localPosition, _power, kNumJumps, _duration, false)
                                .SetEase(_ease);
    }
}
