/*
 * Drives the boss-win sequence once the vehicle passes the last distance marker. RunCoroutine
 * schedules the final flash through the clash controller and waits until that fight ends. It then
 * runs the win setup and base Run, and waits on the flash controller before the crow flies away
 * and the end reaction plays. The win setup swaps the scene switcher config, crossfades the music
 * to the end track, disables the listed generators and zooms the camera. After a delay it lets the
 * camera stop and freezes the vehicle once it is past the right edge.
 */
using System.Collections;
using UnityEngine;

using DG.Tweening;

using SC.Math;
using DALRITRO.Utilities;

using WunderCameraExtra;
using SmartTagsAndLayers;
using Reactions;


namespace DDB
{
//===================================================================================================================//
public class DDB_WinController : BossWinController
{
// constants                                                                                                        //
private static readonly Vector2 kSelfInfluence = new Vector2(0.1f, 0.1f);

// inspector serialized fields                                                                                      //
[SerializeField] private DDB_Crow _crow = null;
[SerializeField] private DDB_ClashController _clashController = null;
[SerializeField] private DDB_FlashController _flashController = null;
[SerializeField] private BaseRaceSceneSwitcherConfig _switcherConfig = null;
[SerializeField] private TickableGenerator[] _generatorsToStop = null;
[SerializeField] private ClashEndReactionAspect _reactionAspect = null;

// camera
[Header("Camera")]
[SerializeField] private EaseCurve _cameraStopEase = EaseCurve.Default;
[SerializeField] private EaseCurve _cameraZoomEase = EaseCurve.Default;
[SerializeField] private float _cameraStopDelay = 8f;
[SerializeField] private float _cameraStopDuration = 4f;
[SerializeField] private float _cameraZoomDuration = 10f;
[SerializeField] private float _cameraEndZoom = 0.8f;

[SerializeField] private float _vehicleEdgeOffset = 1.5f;

// (publi/private) fields                                                                                           //
private DDB_OstController _ostController = null;
private BaseVehicleController _vehicle = null;
private WunderCamera _camera = null;
private WunderCameraFollower _cameraFollower = null;
private Transform _cameraTransform;
private Transform _vehicleTransform;

// MonoBehaviour's                                                                                                  //
private void OnDestroy()
{
	Unsubscribe();
}

// public methods                                                                                                   //
public void Init(DDB_OstController ostController)
{
	// Must run before the last marker is passed, since it caches the camera and vehicle parts and
	// subscribes to the static marker event that starts the sequence.
	var manager = BaseRaceManager.I;
	_ostController = ostController;
	_vehicle = manager.vehicle;
	_camera = manager.camera;
	_cameraFollower = _camera.follower;
	_cameraAnchors = _camera.anchors;
	_cameraTransform = _camera.transform;
	_vehicleTransform = _vehicle.transform;

    InitInternal();
	Subscribe();
}

// functionality                                                                                                    //
private void RunInternal()
{
	StartCoroutine(RunCoroutine());
}

private IEnumerator RunCoroutine()
{
	_crow.PrepareFlyAway();
	_clashController.ScheduleFinalFlash();

	var clashWait = _clashController.wait;
	yield return clashWait;

	Run();

	var flashWait = _flashController.wait;
	yield return flashWait;

	_crow.FlyAway();
	_reactionAspect.Run();
}

protected override void Run()
{
	_switcher.config = _switcherConfig;
	_ostController.CrossFadeLoopToEnd();
	StopGenetators();
	ZoomCamera();
	StopCameraAndVehicle();
	
	base.Run();
}

private void OnMarkerPass(int index, int total, float actualDistance)
{
	// Only the marker whose index is total - 1 starts the sequence, for example index 4 of 5.
	if (index == total - 1)
	{
		RunInternal();
	}
}

private void ZoomCamera()
{
	float currentZoom = _camera.zoom;
	// The target is relative: a current zoom of 1.2 with _cameraEndZoom 0.8 gives 0.96. A zoom
	// range of [1, 2] is then widened to [0.96, 2] so the target lies inside it.
	float targetZoom = _cameraEndZoom * currentZoom;
	var zoomRange = _camera.zoomRange;
	zoomRange.min = Mathf.Min(targetZoom, zoomRange.min);
	zoomRange.max = Mathf.Max(targetZoom, zoomRange.max);
	_camera.zoomRange = zoomRange;

	var doRelativeZoom = _camera.DoRelativeZoom(_cameraEndZoom, _cameraZoomDuration);
	var zoomTween = doRelativeZoom.tween;
	zoomTween.SetEase(_cameraZoomEase);
}

private void StopCameraAndVehicle()
{
	CoroutineUtility.Invoke(this, () =>
	{
		// After _cameraStopDelay, the follower drops its targets over _cameraStopDuration and
		// follows its own transform with a small influence, so the camera settles where it is.
		_cameraFollower.RemoveAllTargets(_cameraStopDuration, _cameraStopEase);
		_cameraFollower.AddTarget(_cameraTransform, kSelfInfluence);
		StartCoroutine(VehicleStopCoroutine());
	}, _cameraStopDelay);
}

private IEnumerator VehicleStopCoroutine()
{
	// Waits until the vehicle is _vehicleEdgeOffset beyond the right camera anchor, so it is
	// stopped off screen.
	while (_vehicleTransform.position.x < _cameraAnchors[WunderCamera.Anchor.Right].x + _vehicleEdgeOffset)
	{
		yield return null;
	}

	// Control is removed and position and rotation are frozen, which leaves the vehicle parked
	// past the edge.
	_vehicle.isControllable = false;
	_vehicle.bodyRigidbody.constraints = RigidbodyConstraints2D.FreezePositionX |
											RigidbodyConstraints2D.FreezePositionY |
											RigidbodyConstraints2D.FreezeRotation;
}

private void StopGenetators()
{
	for (int i = 0, count = _generatorsToStop.Length; i < count; ++i)
	{
		_generatorsToStop[i].enabled = false;
	}
}

// subs                                                                                                             //
private void Subscribe()
{
	BaseDistanceMarker.onPass += OnMarkerPass;
}

private void Unsubscribe()
{
	BaseDistanceMarker.onPass -= OnMarkerPass;
}


//===================================================================================================================//
}
}
