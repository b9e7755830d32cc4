/*
 * Jar item whose animator is enabled only while the item's root is shown.
 */
using UnityEngine;

public class JarArt : Art
{
	public override ArtName artName { get { return ArtName.Jar; } }

	[SerializeField]
	private Animator _animator;

	protected override void SetActive(bool isActive)
	{
		base.SetActive(isActive);
		_animator.enabled = isActive;
	}
}
