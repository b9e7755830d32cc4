/*
 * Tweens this object to its mirrored x position over twice the polar bear's time to reach the
 * centre, then deactivates the object.
 */
using UnityEngine;
using DG.Tweening;

public class WFE_Chu : MonoBehaviour
{
	public void Init(WFE_PolarBear polar)
	{
		// Example: a bear at x = 3 takes 20 s to reach the centre, which gives 40 s, the bear's
		// full crossing time.
		float duration = polar.GetTimeToCenter() * 2f;

		Move(duration);
	}

	private void Move(float duration)
	{
		float pos = -transform.position.x;

		transform.DOMoveX(pos, duration).OnComplete(() => gameObject.SetActive(false));
	}
}
