/*
 * Pooled crystal placed by RoadCrystalProxy. Spawning sets its position, scale, sorting order and
 * one material on every child sprite. It registers with both the general and the front hideable
 * helpers, either of which may recycle it through Hide.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using DALRITRO.Utilities;

namespace Race.Environment
{
	public class RoadCrystal : PoolRecyclable<RoadCrystal>, IHideableEnvironmentItem, IHideableFrontEnvironmentItem
	{
		private const float kHideOffset = 0.25f;

		#region Private fields

		[SerializeField] private float _size = 1f;
		[SerializeField] private Transform _root;

		private Transform _transform;
		private GameObject _gameObject;
		private SortingGroup _sortingGroup;
		private SpriteRenderer[] _sprites;

		#endregion

		#region Properties

		/// <summary>
		/// The proxy multiplies its row gap by this value.
		/// </summary>
		public float size
		{
			get { return _size; }
		}

		#endregion

		#region Unity Editor

		private void Awake()
		{
			_transform = transform;
			_gameObject = gameObject;

			// The SortingGroup must sit on the same object as this component.
			_sortingGroup = GetComponent<SortingGroup>();
			CaptureSprites();
		}

		public override void OnInstantiate()
		{
			base.OnInstantiate();
			HideableHelper<IHideableEnvironmentItem>.Register(this);
			HideableHelper<IHideableFrontEnvironmentItem>.Register(this);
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

		public virtual void OnSpawn(Vector3 point, Quaternion rotation, float scale, int order, Material material)
		{
			_transform.position = point;
			// Scale goes on _root with z kept at 1, while position goes on this transform.
			_root.localScale = new Vector3(scale, scale, 1);
			_sortingGroup.sortingOrder = order;
			SetMaterial(material);
		}

		public void Hide(float fromMoment)
		{
			// Example with fromMoment 10: a crystal at 10.3 recycles, while one at 10.2 stays.
			if (!isInPool && _transform.position.x > fromMoment + kHideOffset)
			{
				Recycle();
			}
		}

		#endregion

		#region Private methods

		private void SetMaterial(Material material)
		{
			for (int i = 0, imax = _sprites.Length; i < imax; i++)
			{
				_sprites[i].material = material;
			}
		}

		private void CaptureSprites()
		{
			// Includes inactive children, so sprites on disabled objects also receive the
			// material.
			_sprites = GetComponentsInChildren<SpriteRenderer>(true);
		}

		#endregion
	}
}
