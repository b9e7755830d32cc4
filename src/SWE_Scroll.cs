/*
 * Reveals one scroll. It raises the roll's sorting order, turns on the tape and the sprite mask,
 * then plays the reveal animator state by its hash.
 */
using UnityEngine;

public class SWE_Scroll : MonoBehaviour
{
	private const int kRollRevealOrderInLayer = 18;

	/// <summary>
	/// Static, so the hash is computed once for all scrolls.
	/// </summary>
	private static readonly int kRevealStateHash = Animator.StringToHash("swe_scroll_reveal");

	[SerializeField]
	private Animator _animator = default;
	[SerializeField]
	private SpriteRenderer _roll = default;
	[SerializeField]
	private SpriteRenderer _tape = default;
	[SerializeField]
	private SpriteMask _mask = default;

	public void Reveal()
	{
		_roll.sortingOrder = kRollRevealOrderInLayer;
		_tape.enabled = true;
		_mask.enabled = true;

		_animator.Play(kRevealStateHash);
	}
}
