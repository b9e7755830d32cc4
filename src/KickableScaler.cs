/*
 * Punches the scale of the target transform, or of this transform when no target is set, on every
 * kick. A running punch is killed before each new one, so rapid kicks restart it from the current
 * scale.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class KickableScaler : MonoBehaviour, IKickObserver
{
    [SerializeField]
    private float       _duration   = 0.1f;

    [SerializeField]
    private int         _vibrato    = 1;

    [SerializeField]
    private int         _elasticity = 0 ;

    /// <summary>
    /// The amount added to the scale at the peak of the punch, per axis.
    /// </summary>
    [SerializeField]
    private Vector3     _scale      = new Vector3(0.1f, 0.1f, 1f);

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
        // _vibrato sets how many times the scale oscillates within _duration, and _elasticity sets
        // how far it springs back past the start.
        _tween       = _transform.DOPunchScale(_scale, _duration, _vibrato, _elasticity)
                                 .SetEase(_ease);
    }
}
