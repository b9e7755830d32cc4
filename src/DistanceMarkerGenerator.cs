/*
 * Spawns distance markers as the generator is ticked with a moment along the track. Init sets up
 * the raycast filter, the parallax layer and the path generator, then creates one marker per
 * config and sorts them. Tack resumes at the first unspawned holder. It spawns each marker whose
 * distance has been reached and whose ground below is spawnable. It stops at the first holder that
 * fails either check and retries it on a later tick.
 */
using System.Collections.Generic;
using System.Linq;
using Race.Consts;
using SC.Math;
using DALRITRO.Utilities;
using UnityEngine;
using WunderCameraExtra;

public class DistanceMarkerGenerator : TickableGenerator
{
	protected const float kMaxCameraDeadZone = 0.32f;
	private const string kSurfaceTag = "Surface";
	private const float kRaycastUp = 100f;
	private const float kRaycastDistance = 200f;
	/// <summary>
	/// Shared across all instances. Only the first 32 hits of a raycast are kept.
	/// </summary>
	private static RaycastHit2D[] _hits = new RaycastHit2D[32];
	[SerializeField] protected DistanceMarkerConfigList _configs = null;
	[SerializeField] protected Transform _spawnRoot = null;
	[SerializeField] protected float _startMoment = 0f;
	protected List<MarkerHolder> _holders;
	protected BasePathGenerator _pathGenerator;
	protected WunderCameraParallaxLayer _spawnParallaxLayer;
	private ContactFilter2D _contactFilter;
	private int _currIndex = 0;

    protected override float momentOffset => -2f;

    public float startMoment
	{
		get => _startMoment;
		set => _startMoment = value;
	}

    public override void Init()
	{
		base.Init();
		InitRaycast();
		InitParallaxLayer();
		InitPathGenerator();
		InitMarkers();
	}

    protected override void Tack(float moment)
    {
		if (!isActiveAndEnabled) return;

        for (int i = _currIndex, iLen = _holders.Count; i < iLen; i++)
        {
			// This is set before the checks, so a break leaves the index on this holder and the
			// next tick retries it.
			_currIndex = i;
			var holder = _holders[i];
			var markerDistance = holder.distance;

			// Holders are sorted, so once one is not ready, none after it can be.
			if (!IsReady(markerDistance, moment)) break;

			var point = new Vector2(moment, 0f);
			// The spawn height comes from the path and parallax layer, not from the surface
			// raycast.
			GeneratorHelper.GetParallaxedHeight(_spawnParallaxLayer, _pathGenerator, ref point, kMaxCameraDeadZone);

			// A non-spawnable surface holds back this marker and every later one until a moment
			// over spawnable ground arrives.
			if (!CheckSurface(moment)) break;

			// The current moment is passed as the marker's distance, not the configured holder
			// distance.
			holder.marker.Spawn(point, moment);
			_currIndex = i + 1;
        }
	}

	protected virtual bool IsReady(float markerDistance, float moment)
	{
		// For example, with a distance of 50 and a start moment of 10, the marker becomes ready at
		// moment 60 or later.
		return markerDistance + _startMoment <= moment;
	}

	protected virtual void SortMarkers()
	{
		_holders = _holders.OrderBy(m => m.distance).ToList();
	}

	private bool CheckSurface(float moment)
	{
		return SampleSurface(moment, out var _);
	}

	private bool SampleSurface(float moment, out Vector2 point)
	{
		point = default;
		// Casts down from y = 100 for 200 units, so only surfaces between y = 100 and y = -100 are
		// found.
		var count = Physics2D.Raycast(new Vector2(moment, kRaycastUp), Vector2.down, _contactFilter, _hits, kRaycastDistance);

		for (int i = 0; i < count; i++)
		{
			var hit = _hits[i];
			var collider = hit.collider;
			// Only the first hit tagged "Surface" decides the result. If no hit has that tag, the
			// result is false.
			if (collider.CompareTag(kSurfaceTag))
			{
				bool result = SurfaceHelper.IsMarkerSpawnable(BaseSurface.Get(collider));
				if (result) point = hit.point;
				return result;
			}
		}

		return false;
	}

	private void InitRaycast()
	{
		_contactFilter = default;
		// Trigger colliders are included, so trigger-only surfaces still count.
		_contactFilter.useTriggers = true;
		_contactFilter.SetLayerMask(LayerMasks.AllSurface);
	}

	private void InitParallaxLayer()
	{
		// Without a spawn root, the parallax layer stays null.
		if (_spawnRoot) _spawnParallaxLayer = _spawnRoot.GetComponentInParent<WunderCameraParallaxLayer>();
	}

	private void InitPathGenerator()
	{
		var worldBuilder = UnitySemiSingleton<BaseRaceManager>.I.worldBuilder;
		_pathGenerator = worldBuilder.surfacePathGenerator;
	}

	private void InitMarkers()
	{
		var configs = _configs.list;
		int totalCount = configs.Length;
		_holders = new List<MarkerHolder>(totalCount);

		for (int i = 0; i < totalCount; i++)
		{
			var config = configs[i];
			var distance = config.distance;

			// Prefab
			var _ = config.marker;
			// -

			var marker = Instantiate(config.marker, _spawnRoot);
			_holders.Add(new MarkerHolder(distance, marker));
		}

		// Sorting happens before Init, so each marker's index follows spawn order, not config
		// order.
		SortMarkers();

		for (int i = 0; i < totalCount; i++)
		{
			_holders[i].marker.Init(i, totalCount);
		}
	}

	protected class MarkerHolder
	{
		private float _distance;
		private BaseDistanceMarker _marker;

		public float distance => _distance;
		public BaseDistanceMarker marker => _marker;

		public MarkerHolder(float distance, BaseDistanceMarker marker)
		{
			_distance = distance;
			_marker = marker;
		}
	}
}
