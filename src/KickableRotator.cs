/*
 * Punches the rotation of the target transform, or of this transform when no target is set, on
 * every kick. A running punch is killed before the new one starts, so rapid kicks restart the
 * motion.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class KickableRotator : MonoBehaviour, IKickObserver
{
	[SerializeField]
	private float       _duration = 0.5f;

	[SerializeField]
	private Vector3     _rotation = new Vector3(0, 0, 5f);

	[SerializeField]
	private EaseCurve   _ease     = EaseCurve.Default;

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
        // The punch swings by _rotation and back over _duration, with vibrato 10 and elasticity 1.
        _tween       = _transform.DOPunchRotation(_rotation, _duration, 10, 1)
                                 .SetEase(_ease);
    }
}
