/*
 * Places the camera at an appear point with a fixed zoom, then moves it in step with the opening
 * of the scene. When the manager raises ChuAppeared, the camera waits one second and then starts
 * following the chu's transform. When the chu reaches the KCE_Arrive checkpoint, the follow target
 * is removed and the camera tweens back to its local origin; when that tween ends, ChuArrived is
 * raised through the manager. Awake reads KCE_Manager.I and its chu, so both must exist by then.
 * The stored follower target is the one piece of state shared by adding and removing the follow.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;
using WunderCameraExtra;


public class KCE_CameraController : MonoBehaviour
{
    // - FIELDS - - - - - - - - - - - - - -

    // Const

    private const float kInitZoom = 2f;

    // Serialized

    [SerializeField] private WunderCamera _camera = null;
    [SerializeField] private Transform _appearPoint = null;
    [SerializeField] private REV_ZoomModifier _zoomZone = null;

    // Private

    private TransformFollowerTarget _followerTarget = null;


    // - UNITY EVENTS - - - - - - - - - - - - - -

    private void Awake()
    {
        Appear();
        Subcribe();
        InitZoomZone();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }


    // - METHODS - - - - - - - - - - - - - - - - -

    // Appear
    private void Appear()
    {
        _camera.transform.ReplaceX(_appearPoint.position.x);

        _camera.zoom = kInitZoom;
    }

    // Subscribe/Unsubscribe
    private void Subcribe()
    {
        KCE_Manager.I.sceneLineEvent += OnSceneLineEventRaised;
        REV_ChuChekPointHunter.onCheckPointReached += OnReachedCheckPoint;
    }

    private void Unsubscribe()
    {
        REV_ChuChekPointHunter.onCheckPointReached -= OnReachedCheckPoint;

        // The manager singleton may already be gone when this object is destroyed, so its event is
        // only touched while it still exists; the checkpoint event is static and needs no such
        // check.
        if (!KCE_Manager.isDestroyed)
        {
            KCE_Manager.I.sceneLineEvent -= OnSceneLineEventRaised;
        }
    }

    // CheckPoints
    private void OnReachedCheckPoint(REV_ChuCheckPoint checkPoint)
    {
        var name = checkPoint.name;

        if (name == REV_ChuCheckPointName.KCE_Arrive)
        {
            RemoveChuFollow();
            TweenToGamePosition();
        }
    }

    // - Scene Events - -
    // Listeners
    private void OnSceneLineEventRaised(KCE_SceneLineEvent sceneEvent)
    {
        if (sceneEvent == KCE_SceneLineEvent.ChuAppeared)
        {
            // The one-second delay lets the chu appear before the camera starts tracking it.
            CoroutineUtility.Invoke(this, AddChuFollow, 1f);
        }
    }

    // Follower
    private void AddChuFollow()
    {
        var chuTransform = KCE_Manager.I.chu.chuTransform;
        // The returned handle is kept so that RemoveChuFollow removes exactly this target.
        _followerTarget = _camera.follower.AddTarget(chuTransform);
    }

    private void RemoveChuFollow()
    {
        _camera.follower.RemoveTarget(_followerTarget);
        _followerTarget = null;
    }

    // Zoom Zone
    private void InitZoomZone()
    {
        var chuTransform = KCE_Manager.I.chu.chuTransform;
        // The zoom zone is handed the chu's transform during Awake, before any scene line event
        // has fired.
        _zoomZone.Init(chuTransform);
    }

    // - Tweens - - -
    // To Default
    private void TweenToGamePosition()
    {
        // The camera returns to its local origin over two seconds. Its completion raises
        // ChuArrived, and KCE_Manager answers that event by playing the intro dialogue.
        _camera.transform.DOLocalMove(Vector3.zero, 2f)
            .OnComplete(OnTweenCameraComplete);
    }

    // - Events - - -
    private void OnTweenCameraComplete()
    {
        KCE_Manager.I.RaiseSceneLineEvent(KCE_SceneLineEvent.ChuArrived);
    }
}
