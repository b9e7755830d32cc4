using DG.Tweening;
using UnityEngine;

/// <summary>
/// The crowman in the outro: wakes, raises and lowers his head, stands up and walks to the beach;
/// each raise of his speech bubble's distortion adds one step, up to full.
/// </summary>
public class OutroCrowman : MonoBehaviour
{
	private static readonly int kWokeUpId = Animator.StringToHash("WokeUp");
	private static readonly int kStandUpId = Animator.StringToHash("StandUp");
	private static readonly int kIsHeadRaisedId = Animator.StringToHash("IsHeadRaised");
	private static readonly int kIsWalkingId = Animator.StringToHash("IsWalking");
	private static readonly int kDistortionId = Shader.PropertyToID("_Distortion");

	[SerializeField] private Animator _animator;

	[SerializeField] private Transform _root;

	[SerializeField] private Transform _beachPoint;

	[SerializeField] private float _walkSpeed = 2f;

	[SerializeField] private Renderer _speechBubbleRenderer;

	[SerializeField] private float _distortionStep = 0.25f;

	private float _distortion;

	public void WokeUp()
	{
		_animator.SetTrigger(kWokeUpId);
	}

	public void RaiseHead()
	{
		_animator.SetBool(kIsHeadRaisedId, true);
	}

	public void LowerHead()
	{
		_animator.SetBool(kIsHeadRaisedId, false);
	}

	public void StandUp()
	{
		_animator.SetTrigger(kStandUpId);
	}

	/// <summary>
	/// The walk lasts distance / speed, e.g. 6 units at 2 units per second take 3 seconds.
	/// </summary>
	public void WalkToBeach()
	{
		float x = _beachPoint.position.x;
		float duration = Mathf.Abs(x - _root.position.x) / _walkSpeed;

		_animator.SetBool(kIsWalkingId, true);
		_root.DOKill();
		_root.DOMoveX(x, duration).SetEase(Ease.Linear).OnComplete(() => _animator.SetBool(kIsWalkingId, false));
	}

	public void IncreaseSpeechBubbleDistortion()
	{
		_distortion = Mathf.Clamp01(_distortion + _distortionStep);
		_speechBubbleRenderer.material.SetFloat(kDistortionId, _distortion);
	}
}
