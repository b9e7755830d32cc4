/*
 * Spawn marker for a row of road bushes. When spawned, it starts a coroutine that walks along x
 * and waits for the world builder to get far enough past each point. It then samples the surface
 * there and pops real bushes from the shared RoadBushPool onto Trace surfaces. The proxy recycles
 * itself when the row is done. Stopping the coroutine on push keeps a recycled proxy from spawning
 * more bushes.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;
using System.Collections.Generic;
using System.Collections;

namespace Race.Environment
{
	public class RoadBushProxy : EnvironmentItem, IHideableEnvironmentItem
	{
		#region Types

		[Serializable]
		private struct Root
		{
			public int order;
			public Transform parent;
			public WunderCameraExtra.WunderCameraParallaxLayer parallaxLayer;

			/// <summary>
			/// Copies a generator root and looks up the parallax layer above its parent, so the
			/// parent must not be null.
			/// </summary>
			public Root(RoadBushGenerator.Root root)
			{
				order = root.order;
				parent = root.parent;
				parallaxLayer = parent.GetComponentInParent<WunderCameraExtra.WunderCameraParallaxLayer>();
			}
		}

		#endregion

		private const float kHideOffset = 0.5f;
		private static readonly Vector3 kForward = Vector3.forward;

		#region Private fields
		[SerializeField] private RoadBushProxyPreset _preset;
		/// <summary>
		/// Filled by InitRoots from RoadBushGenerator and hidden from the inspector.
		/// </summary>
		[SerializeField]
		[HideInInspector]
		private Root _back = default(Root);
		[SerializeField]
		[HideInInspector]
		private Root _front = default(Root);

		private RoadBushPool _pool;
		private List<RoadBush> _bushes;
		private WorldBuilder _worldBuilder;

		private Coroutine _spawnCoroutine;

		#endregion

		#region Public methods

		public void InitRoots(RoadBushGenerator.Root backRoot, RoadBushGenerator.Root frontRoot)
		{
			_back = new Root(backRoot);
			_front = new Root(frontRoot);
		}

		#endregion

		#region Unity Editor

		public override void OnInstantiate()
		{
			base.OnInstantiate();

			_pool = UnityAutoSingleton<RoadBushPool, UnityAutoSingleton.MortalAspect>.I;
			_worldBuilder = UnitySemiSingleton<BaseRaceManager>.I.worldBuilder;
			HideableHelper<IHideableEnvironmentItem>.Register(this);
		}

		#endregion

		public override void OnPush()
		{
			base.OnPush();

			CoroutineUtility.StopCoroutineSafe(this, ref _spawnCoroutine);
		}

		public override void OnSpawn(Vector3 point, BasePathGenerator pathGenerator)
		{
			base.OnSpawn(point, pathGenerator);

			_spawnCoroutine = StartCoroutine(SpawnRealBushesCoroutine(point));
		}

		public void Hide(float fromMoment)
		{
			// Recycles when x exceeds fromMoment + 0.5: with fromMoment 10, a proxy at 10.6
			// recycles and one at 10.4 stays.
			if (!isInPool && _transform.position.x > fromMoment + kHideOffset)
			{
				Recycle();
			}
		}

		#region Private methods

		private IEnumerator SpawnRealBushesCoroutine(Vector3 startPoint)
		{
			var point = (Vector2)startPoint;
			int count = _preset.rowSize;
			int localOrder = 0;
			int maxLocalOrder = _preset.maxLocalOrder;
			for (int i = 0; i < count; i++)
			{
				// Waits frame by frame until the builder's moment is at least 1 past the point, so
				// a point at x 20 waits until the moment reaches 21.
				while (point.x > _worldBuilder.moment - 1f)
				{
					yield return null;
				}

				float scale = 1f;
				RaycastHit2D hit;
				// Sample can update the point through ref before it is used.
				if (SurfaceHelper.Sample(ref point, out hit))
				{
					if (IsSpawnable(BaseSurface.Get(hit.collider)))
					{
						var root = GetRoot();
						var plant = _pool.Pop(root.parent);
						// When the pop yields no bush, this slot is skipped, but the walk still
						// advances.
						if (plant)
						{
							// Cycles within 1..maxLocalOrder; with a max of 3 the sequence runs 2,
							// 1, 3, 2, 1, 3.
							localOrder = (int)Mathf.Repeat(localOrder + 1, maxLocalOrder) + 1;
							var p = point;
							// Turns the bush so its up axis follows the surface normal.
							var q = Quaternion.LookRotation(kForward, hit.normal);
							scale = _preset.scale;

							plant.OnSpawn(p, q, scale, root.order, localOrder);
						}
					}
				}

				// Advances by gap times scale, with scale staying 1 when nothing spawned: gap 0.4
				// and scale 1.5 step 0.6 after a bush and 0.4 otherwise.
				point.x += _preset.gap * scale;
			}

			Recycle();
		}

		private Root GetRoot()
		{
			// A failed front roll picks the back root.
			if (!RandomUtility.GetLucky(_preset.frontProbability))
			{
				return _back;
			}
			else
			{
				return _front;
			}
		}

		private static bool IsSpawnable(BaseSurface surface)
		{
			// Only Trace surfaces accept bushes; null surfaces and other types do not.
			bool isSpawnable = false;
			if (null != surface)
			{
				var type = surface.type;
				switch (type)
				{
					case SurfaceType.Trace:
						isSpawnable = true;
						break;
				}
			}
			return isSpawnable;
		}

		#endregion
	}
}
