/*
 * Places the scene camera for three phases by swapping its bounds asset and then doing one of
 * three things: following the hero, jumping to the world origin, or jumping to the bird stop point
 * and zooming out. SetFollowerTargetTransform must be called before SetMode(Mode.Inside), because
 * FollowTarget adds whatever transform is stored at that moment. The handle that FollowTarget
 * returns is what UnfollowTarget later removes.
 */
using DG.Tweening;
using UnityEngine;

public class STRE_CameraController : MonoBehaviour
{
	#region Enums

	public enum Mode
	{
		Inside,
		OutsideDialogue,
		OutsideButthurt
	}

	#endregion

	#region Fields

	[Header("References")]
	[SerializeField] private WunderCamera _wunderCamera;
	[SerializeField] private AudioSource _environmentAudioSource;
	[SerializeField] private Transform birdStopPoint;

	[Header("Bounds Assets")]
	[SerializeField] private WunderCameraExtra.WunderCameraBoundsAsset _insideCameraBounds;
	[SerializeField] private WunderCameraExtra.WunderCameraBoundsAsset _outsideCameraBounds;
	[SerializeField] private WunderCameraExtra.WunderCameraBoundsAsset _birdCameraBounds;
	
	private Transform _targetTransform;
    private WunderCameraExtra.BaseFollowerTarget _followerTarget;

    #endregion

	#region Public

    public void SetMode(Mode mode)
    {
	    switch(mode)
	    {
		    case Mode.Inside:
			    SetCameraBounds(_insideCameraBounds);
			    FollowTarget();
			    break;
		    case Mode.OutsideButthurt:
			    SetCameraBounds(_birdCameraBounds);
			    // The whole position is replaced, including z, so the camera takes on the stop
			    // point's depth.
			    SetCameraPosition(birdStopPoint.position);
			    DistanceButthurtCamera();
			    break;
		    case Mode.OutsideDialogue:
			    SetCameraBounds(_outsideCameraBounds);
			    // Setting Vector3.zero also sets the camera's z to zero.
			    SetCameraPosition(Vector3.zero);
			    UnfollowTarget();
			    _environmentAudioSource.Play();
			    break;
	    }
    }

    private void SetCameraBounds(WunderCameraExtra.WunderCameraBoundsAsset asset)
    {
	    _wunderCamera.bounds = asset.bounds;
    }

    private void SetCameraPosition(Vector3 position)
    {
	    _wunderCamera.transform.position = position;
    }

    public void SetFollowerTargetTransform(Transform target)
    {
    	_targetTransform = target;
    }

    private void FollowTarget()
    {
    	_followerTarget = _wunderCamera.follower.AddTarget(_targetTransform);
    }

    private void UnfollowTarget()
    {
    	_wunderCamera.follower.RemoveTarget(_followerTarget);
    }

    private void DistanceButthurtCamera()
    {
	    // The returned tween gets OutQuad easing, so the zoom runs over 3 seconds while the camera
	    // already sits at the stop point.
	    const float zoomLevel = 0.785f;
	    const float duration = 3f;
	    
	    WunderCameraHelper.DoZoom(_wunderCamera, zoomLevel, duration).SetEase(Ease.OutQuad);
    }

    #endregion
}
