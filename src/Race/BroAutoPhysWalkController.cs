/*
 * An auto walk variant that flips the sprite on an assigned body object instead of the one on the
 * animator's object.
 */
using UnityEngine;

namespace Race
{
	public class BroAutoPhysWalkController : RaceAutoPhysWalkController
	{
		[SerializeField]
		private GameObject _bodyGameObject;

		protected override void CaptureSprite()
		{
			_sprite = _bodyGameObject.GetComponent<SpriteRenderer>();
		}
	}
}
