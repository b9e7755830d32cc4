using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

/// <summary>
/// Gives its target a short scale punch, e.g. to draw the eye to a changed number.
/// </summary>
public class Puncher : MonoBehaviour
{
	[SerializeField]
	private float		_duration	= 0.2f;

	[SerializeField]
	private Vector3		_scale		= new Vector3(0.2f, 0.2f, 0f);

	[SerializeField]
	private int			_vibrato	= 1;

	[SerializeField]
	private int			_elasticity	= 0;

	[SerializeField]
	[Optional]
	private Transform	_target;

	private Tween		_tween;

	/// <summary>
	/// A punch started while another runs first kills it and restores the scale, so repeated
	/// punches never grow the target.
	/// </summary>
	public void Punch()
	{
		var target = null != _target
				   ? _target
				   : transform;

		_tween.KillSafe(true);
		_tween = target.DOPunchScale(_scale, _duration, _vibrato, _elasticity);
	}
}
