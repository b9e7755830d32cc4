/*
 * Walkman art whose animator is switched on and off with the art's active state, after the base
 * handling.
 */
using BitStrap;

using UnityEngine;

using DALRITRO.Utilities;

public class WalkmanArt : Art
{
	[SerializeField]
	private Animator _animator;

	public override ArtName artName { get { return ArtName.Walkman; } }

	protected override void SetActive(bool isActive)
	{
		base.SetActive(isActive);

		_animator.enabled = isActive;
	}
}
