/*
 * Pooled skull decoration. Spawning places it, turns only its sprite's transform and sets the
 * sprite's sorting order. The hideable helper can recycle it once it lies past the hide point.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Race.Environment
{
	public class RoadSkulls : PoolRecyclable<RoadSkulls>, IHideableEnvironmentItem
	{
		private const float kHideOffset = 0.25f;

		#region Private fields

		[SerializeField] private SpriteRenderer _sprite;

		private Transform _transform;
		private Transform _root;
		private GameObject _gameObject;

		#endregion

		#region Unity Editor

		private void Awake()
		{
			_gameObject = gameObject;
			_transform = transform;
			// Rotation is applied to the sprite's own transform, not to this object's transform.
			_root = _sprite.transform;
		}

		public override void OnInstantiate()
		{
			base.OnInstantiate();
			HideableHelper<IHideableEnvironmentItem>.Register(this);
		}

		#endregion

		#region BasePoolable

		public override void OnPush()
		{
			_gameObject.SetActive(false);
		}

		public override void OnPop()
		{
			base.OnPop();
			_gameObject.SetActive(true);
		}

		#endregion

		#region Public methods

		public virtual void OnSpawn(Vector3 point, Quaternion rotation, int order)
		{
			_transform.position = point;
			_root.rotation = rotation;
			// The sorting order is set on the single sprite directly, as this object has no
			// sorting group.
			_sprite.sortingOrder = order;
		}

		public void Hide(float fromMoment)
		{
			// Recycles only when x exceeds fromMoment + 0.25: at fromMoment 10, a skull at x 10.3
			// goes and one at 10.2 stays.
			if (!isInPool && _transform.position.x > fromMoment + kHideOffset)
			{
				Recycle();
			}
		}

		#endregion
	}
}
