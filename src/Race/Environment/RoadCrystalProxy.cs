/*
 * Spawn marker for a row of crystals. Once spawned, a coroutine walks along x and waits for the
 * world builder to pass each point. It samples only Trace surfaces and pops crystals from
 * RoadCrystalPool where the slope fits the preset range. Each crystal gets a back or front root, a
 * cycling sorting offset and the root's material, and the next step grows with the crystal's size.
 * The proxy recycles itself after the row, and OnPush stops the coroutine.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;
using System.Collections.Generic;
using System.Collections;

namespace Race.Environment
{
	public class RoadCrystalProxy : EnvironmentItem, IHideableEnvironmentItem, IHideableFrontEnvironmentItem
	{
		#region Types

		[Serializable]
		private struct Root
		{
			public int order;
			public Transform parent;
			public Material material;
			public WunderCameraExtra.WunderCameraParallaxLayer parallaxLayer;

			/// <summary>
			/// Copies a generator root, including its material, and finds the parallax layer above
			/// the parent, which must not be null.
			/// </summary>
			public Root(RoadCrystalGenerator.Root root)
			{
				order = root.order;
				parent = root.parent;
				material = root.material;
				parallaxLayer = parent.GetComponentInParent<WunderCameraExtra.WunderCameraParallaxLayer>();
			}
		}

		#endregion

		private const float kHideOffset = 0.5f;
		private static readonly Vector2 kVector2Up = Vector2.up;
		private static readonly Vector3 kVector3Forward = Vector3.forward;

		#region Private fields

		[SerializeField] private RoadCrystalPreset _preset;
		[SerializeField]
		[HideInInspector]
		private Root _back = default(Root);
		[SerializeField]
		[HideInInspector]
		private Root _front = default(Root);

		private RoadCrystalPool _pool;
		private List<RoadBush> _bushes;
		private WorldBuilder _worldBuilder;

		private Coroutine _spawnCoroutine;

		#endregion

		#region Public methods

		public void InitRoots(RoadCrystalGenerator.Root backRoot, RoadCrystalGenerator.Root frontRoot)
		{
			_back = new Root(backRoot);
			_front = new Root(frontRoot);
		}

		#endregion

		#region Unity Editor

		public override void OnInstantiate()
		{
			base.OnInstantiate();

			_pool = UnityAutoSingleton<RoadCrystalPool, UnityAutoSingleton.MortalAspect>.I;
			_worldBuilder = UnitySemiSingleton<BaseRaceManager>.I.worldBuilder;
			HideableHelper<IHideableEnvironmentItem>.Register(this);
			HideableHelper<IHideableFrontEnvironmentItem>.Register(this);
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

			_spawnCoroutine = StartCoroutine(SpawnRealCrystalsCoroutine(point));
		}

		public void Hide(float fromMoment)
		{
			// Any proxy still out of the pool recycles here, whatever its position.
			if (!isInPool)
			{
				Recycle();
			}
		}

		#region Private methods

		private IEnumerator SpawnRealCrystalsCoroutine(Vector3 startPoint)
		{
			var point = (Vector2)startPoint;
			int count = _preset.rowSize;
			int localOrder = 0;
			int maxLocalOrder = _preset.maxLocalOrder;
			var slopeRange = _preset.slopeRange;
			for (int i = 0; i < count; i++)
			{
				// Example: a point at x 20 waits until the builder's moment reaches 21.
				while (point.x > _worldBuilder.moment - 1f)
				{
					yield return null;
				}

				var scale = 1f;
				var sizeFactor = 1f;
				RaycastHit2D hit;
				// SurfaceFilter marks Trace surfaces Ok and all others Drop for the sampler; the
				// point may be updated through ref.
				if (SurfaceHelper.Sample(ref point, SurfaceFilter, out hit))
				{
					// Unsigned angle between the normal and world up: 0 on flat ground and 45 on a
					// 45-degree slope, whichever way it tilts.
					var slopeAngle = Vector2.Angle(hit.normal, kVector2Up);
					if (slopeRange.Contains(slopeAngle))
					{
						var root = GetRoot();
						var plant = _pool.Pop(root.parent);
						// When the pop yields no crystal, the slot is skipped, and the walk steps
						// by the gap alone.
						if (plant)
						{
							// Cycles within 0..maxLocalOrder-1 and is added to the root order;
							// with a max of 3 the offsets run 1, 2, 0, 1, 2, 0.
							localOrder = (int)Mathf.Repeat(localOrder + 1, maxLocalOrder);
							var p = point;
							var q = Quaternion.LookRotation(kVector3Forward, hit.normal);
							scale = _preset.scale;
							sizeFactor = plant.size;

							plant.OnSpawn(p, q, scale, root.order + localOrder, root.material);
						}
					}
				}

				// Example: gap 0.5, scale 1.2 and crystal size 2 give a step of 1.2; a skipped
				// slot steps just the gap.
				point.x += _preset.gap * scale * sizeFactor;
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

		private static SurfaceHelper.SurfaceSpawnType SurfaceFilter(BaseSurface surface)
		{
			// Null and any non-Trace surface yield Drop.
			SurfaceHelper.SurfaceSpawnType type = SurfaceHelper.SurfaceSpawnType.Drop;
			if (null != surface)
			{
				var surfaceType = surface.type;
				switch (surfaceType)
				{
					case SurfaceType.Trace:
						type = SurfaceHelper.SurfaceSpawnType.Ok;
						break;
				}
			}
			return type;
		}

		#endregion
	}
}
