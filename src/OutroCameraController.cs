using DG.Tweening;
using UnityEngine;

/// <summary>
/// Moves the outro camera rig to the points the dialogue asks for; a new move replaces the one
/// under way. The rig keeps its own depth.
/// </summary>
public class OutroCameraController : MonoBehaviour
{
	[SerializeField] private Transform _rig;

	[SerializeField] private Transform _crowmanPoint;

	[SerializeField] private Transform _leftDialoguePoint;

	[SerializeField] private Transform _rightDialoguePoint;

	[SerializeField] private float _duration = 2f;

	[SerializeField] private Ease _ease = Ease.InOutSine;

	public void TweenToCrowman()
	{
		TweenTo(_crowmanPoint);
	}

	public void TweenToLeftDialoguePoint()
	{
		TweenTo(_leftDialoguePoint);
	}

	public void TweenToRightDialoguePoint()
	{
		TweenTo(_rightDialoguePoint);
	}

	private void TweenTo(Transform point)
	{
		var target = point.position;
		target.z = _rig.position.z;

		_rig.DOKill();
		_rig.DOMove(target, _duration).SetEase(_ease);
	}
}
