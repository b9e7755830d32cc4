/*
 * Shows a row of distant spikes on the dunes across the camera view. Awake builds a fixed pool of
 * spike instances and a depth-limited contact filter. Each Shoot waits a delay chosen by whether
 * assistance is required, then places every pooled spike by raycasting down onto the dune
 * colliders and fires the particle effect. After the duration it makes all spikes disappear, and
 * calling Shoot again cancels a pending sequence and starts over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Random = UnityEngine.Random;

using DALRITRO.Utilities;


namespace DDB
{
//===================================================================================================================//
public class DDB_DistantSpikesLayer : MonoBehaviour
{
// constants                                                                                                        //
private const float kRaycastUp = 100f;
private const float kRaycastDistance = 200f;
private const float kRaycastDepthSpread = 0.5f;

// inspector serialized fields                                                                                      //
[SerializeField] private DDB_DistantSpike _spikePrefab = null;
[SerializeField] private DDB_DistantSpikesParticles _particles = null;
[SerializeField, MinMaxRange(-1f, 2f)] private FloatRange _spawnViewRange = new FloatRange(0f, 1f);
[SerializeField, NormalizedRange] private float _spawnJitterSpread = 0.25f;
[SerializeField] private int _spikeCount = 16;
[SerializeField] private Data _spikeData = new Data();
[SerializeField] private Color _spikeDarkColor = Color.black, _spikeLightColor = Color.white;
[Header("Timings")]
[SerializeField] private SpikesTimings _normalTimings;
[SerializeField] private SpikesTimings _assistedTimings;

// publi/private fields                                                                                             //
private Transform _transform = null;
private AssistanceManager _assistanceManager = null;
private SandDunesEdgeManager _edgeManager = null;
private WunderCameraAnchors _anchors = null;
private List<DDB_DistantSpike> _spikes = null;
private ContactFilter2D _contactFilter = default;
private static readonly Vector2 kVector2Down = Vector2.down;
/// <summary>
/// A raycast buffer shared by all instances, of which only the first hit is read.
/// </summary>
private static RaycastHit2D[] _hits = new RaycastHit2D[32];

private Coroutine _shootCoroutine = null;

// MonoBehaviour's                                                                                                  //
private void Awake()
{
	_transform = transform;
	_assistanceManager = AssistanceManager.I;
	_edgeManager = SandDunesEdgeManager.I;
	_anchors = BaseRaceManager.I.camera.anchors;

	// The filter keeps only trigger colliders on the Hidden layer whose depth is within
	// kRaycastDepthSpread of this layer's z, so dunes at other depths are ignored.
	float z = _transform.position.z;
	_contactFilter = new ContactFilter2D()
	{
		useTriggers = true,
		useLayerMask = true,
		useDepth = true,
		layerMask = SmartTagsAndLayers.Layers.Hidden.Mask,
		maxDepth = z + kRaycastDepthSpread,
		minDepth = z - kRaycastDepthSpread,
	};

	InitSpikes();
}

// public methods                                                                                                   //
[BitStrap.Button(BitStrap.ExecutionMode.Runtime)]
public void Shoot()
{
	CoroutineUtility.StopCoroutineSafe(this, ref _shootCoroutine); // We canceled an event for some reason.
	_shootCoroutine = StartCoroutine(ShootCoroutine());
}

// functionality                                                                                                    //
private IEnumerator ShootCoroutine()
{
	// Timings are chosen when the sequence starts, so a change in assistance during the delay does
	// not switch them.
	var timings = _assistanceManager.isAssistanceRequired ? _assistedTimings : _normalTimings;
	yield return new WaitForSeconds(timings.delay);

	SpawnSpikes();
	_particles.Shoot();
	yield return new WaitForSeconds(timings.duration);
	HideSpikes();
}

private void InitSpikes()
{
	_spikes = new List<DDB_DistantSpike>(_spikeCount);
	for (int i = 0; i < _spikeCount; ++i)
	{
		var spike = Instantiate(_spikePrefab, _transform);
		spike.Init(_spikeData);
		_spikes.Add(spike);
	}
}

private void SpawnSpikes()
{
	var leftRange = new Vector3(_spawnViewRange.min, 0f);
	var rightRange = new Vector3(_spawnViewRange.max, 0f);
	float left = _anchors.GetWorldPoint(leftRange).x;
	float right = _anchors.GetWorldPoint(rightRange).x;
	// Spreads spikes evenly across the span. With 16 spikes the step is 1/15, so spike 3 with
	// jitter 0.1 sits at t = 3.1/15 ≈ 0.207. Mathf.Lerp clamps t, so jitter past either end pins
	// the first or last spike to that edge. A single spike uses a step of 1 and sits at the left.
	float step = 1f / Mathf.Max(1, _spikeCount - 1);
	var worldPoint = new Vector2();

	// The edge manager state is switched on only for the raycasts and switched back off after the
	// loop.
	_edgeManager.SetState(true);

	for (int i = 0; i < _spikeCount; ++i)
	{
		float jitter = _spawnJitterSpread * RandomUtility.fromMinusOneToOne;
		worldPoint.x = Mathf.Lerp(left, right, (i + jitter) * step);
		Vector2 normal;

		// A spike whose ray finds no dune is not spawned.
		if (SampleDunes(ref worldPoint, out normal))
		{
			// In that y-offset dunes are flat-shaded.
			var color = normal.x > 0f ? _spikeLightColor : _spikeDarkColor;
			// Spikes are children of this transform, so they take local coordinates.
			var localPoint = _transform.InverseTransformPoint(worldPoint);
			_spikes[i].Spawn(localPoint, color);
		}
	}
	
	_edgeManager.SetState(false);
}

/// <summary>
/// Calls Disappear on every pooled spike, including those skipped in SpawnSpikes.
/// </summary>
private void HideSpikes()
{
	for (int i = 0; i < _spikeCount; ++i)
	{
		_spikes[i].Disappear();
	}
}

private bool SampleDunes(ref Vector2 point, out Vector2 normal)
{
	// The ray starts kRaycastUp above the sample point and runs kRaycastDistance down. It
	// therefore reaches surfaces from 100 above to 100 below the point.
	var offset = point;
	offset.y += kRaycastUp;

	if (Physics2D.Raycast(offset, kVector2Down, _contactFilter, _hits, kRaycastDistance) > 0)
	{
		var hit = _hits[0];
		point = hit.point;
		normal = hit.normal;
		return true;
	}

	normal = default;
	return false;
}


//===================================================================================================================//
[Serializable]
public class Data
{
	/// <summary>
	/// Shared settings passed to every spike's Init.
	/// </summary>
	public FloatRange scaleRange = new FloatRange(1f, 1f);
	public FloatRange depthRange = new FloatRange(-0.3f, -0.2f);
	public FloatRange angleRange = new FloatRange(-10f, 10f);
	public FloatRange appearDurationRange = new FloatRange(0.05f, 0.08f);
	public FloatRange appearDelayRange = new FloatRange(0.0f, 0.25f);
	public EaseCurve appearEase = EaseCurve.Default;
	public FloatRange disappearDurationRange = new FloatRange(0.15f, 0.2f);
	public FloatRange disappearDelayRange = new FloatRange(0.0f, 0.25f);
	public EaseCurve disappearEase = EaseCurve.Default;
}


//===================================================================================================================//
}
}
