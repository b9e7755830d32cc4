using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Chu in the outro: stands up (the stage waits on it), looks around, turns and walks between
/// the crowman and the beach at a steady speed.
/// </summary>
public class OutroChu : MonoBehaviour
{
	private static readonly int kStandUpId = Animator.StringToHash("StandUp");
	private static readonly int kLookAtCrowmanId = Animator.StringToHash("LookAtCrowman");
	private static readonly int kLookAtCameraId = Animator.StringToHash("LookAtCamera");
	private static readonly int kIsWalkingId = Animator.StringToHash("IsWalking");

	[SerializeField] private Animator _animator;

	[SerializeField] private Transform _root;

	[SerializeField] private Transform _crowman;

	[SerializeField] private Transform _crowmanPoint;

	[SerializeField] private Transform _beachPoint;

	[SerializeField] private float _walkSpeed = 2f;

	[SerializeField] private float _standUpDuration = 1f;

	private bool _isStandingUp;
	private Wait _wait;

	public Wait wait
	{
		get
		{
			if (_wait == null)
			{
				_wait = new Wait(this);
			}
			return _wait;
		}
	}

	public void StandUp()
	{
		_animator.SetTrigger(kStandUpId);
		StartCoroutine(StandUpCoroutine());
	}

	public void LookAtCrowman()
	{
		_animator.SetTrigger(kLookAtCrowmanId);
	}

	public void LookAtCamera()
	{
		_animator.SetTrigger(kLookAtCameraId);
	}

	public void WalkToCrowman()
	{
		WalkTo(_crowmanPoint.position.x);
	}

	public void WalkToBeach()
	{
		WalkTo(_beachPoint.position.x);
	}

	public void TurnAroundToOcean()
	{
		FaceTo(_beachPoint.position.x);
	}

	public void TurnAroundToCrowman()
	{
		FaceTo(_crowman.position.x);
	}

	private IEnumerator StandUpCoroutine()
	{
		_isStandingUp = true;
		yield return new WaitForSeconds(_standUpDuration);
		_isStandingUp = false;
	}

	/// <summary>
	/// The walk lasts distance / speed, e.g. 6 units at 2 units per second take 3 seconds.
	/// </summary>
	private void WalkTo(float x)
	{
		FaceTo(x);

		float duration = Mathf.Abs(x - _root.position.x) / _walkSpeed;

		_animator.SetBool(kIsWalkingId, true);
		_root.DOKill();
		_root.DOMoveX(x, duration).SetEase(Ease.Linear).OnComplete(() => _animator.SetBool(kIsWalkingId, false));
	}

	/// <summary>
	/// Flips the root's horizontal scale so that it faces the given x; an equal x keeps the
	/// current facing.
	/// </summary>
	private void FaceTo(float x)
	{
		float dx = x - _root.position.x;
		if (dx == 0f)
		{
			return;
		}

		var scale = _root.localScale;
		scale.x = Mathf.Abs(scale.x) * Mathf.Sign(dx);
		_root.localScale = scale;
	}

	public class Wait : CustomYieldInstruction
	{
		private readonly OutroChu _owner;

		public Wait(OutroChu owner)
		{
			_owner = owner;
		}

		public override bool keepWaiting => _owner._isStandingUp;
	}
}
