using System;
using DALRITRO.Utilities;
using UnityEngine;

/// <summary>
/// The eye boss: salt shots fly at its salt target and every hit counts as damage; the hit that
/// reaches the damage limit is the final one.
/// </summary>
public partial class EyeBoss : MonoBehaviour
{
	[SerializeField]
	private Transform	_saltTarget;

	[SerializeField]
	private Animator	_animator;

	[SerializeField]
	private int			_maxDamage = 3;

	private static readonly int kDamageTriggerHash = Animator.StringToHash("Damage");

	private int			_damage;

	/// <summary>
	/// The argument is true for the hit that reaches the damage limit.
	/// </summary>
	public event Action<bool>	onDamage;
	public event Action			onBeamMiss;

	public Transform	saltTarget { get { return _saltTarget; } }
	public int			damage { get { return _damage; } }
	public bool			isIntro { get; set; }

	/// <summary>
	/// Hits after the final one are not counted.
	/// </summary>
	public void Hit()
	{
		if (_damage >= _maxDamage)
		{
			return;
		}

		_damage++;
		_animator.SetTrigger(kDamageTriggerHash);
		onDamage.InvokeSafe(_damage >= _maxDamage);
	}
}
