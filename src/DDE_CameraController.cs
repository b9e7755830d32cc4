/*
 * Moves and zooms the scene camera through scripted phases, switches its left border zones and
 * three zoom modifiers, and adds or removes the character as a follow target. Init must run before
 * any events arrive: it sets the border states, initialises the modifiers on the character
 * transform taken from the manager, binds dialogue events and subscribes to manager events. After
 * that, scene events and dialogue events drive every change. Tweened moves animate only X and
 * start after a one-second delay. Their duration is distance divided by _camTweenSpeed.
 */
using BitStrap;
using DG.Tweening;
using UnityEngine;

public class DDE_CameraController : MonoBehaviour
{
    /// <summary>
    /// Zoom used by the Search scene state, whether it is applied directly or reached by leaving
    /// the challenge.
    /// </summary>
    public const float kSearchZoom = 1f;
    /// <summary>
    /// Zoom tweened to when the character reaches the exit point.
    /// </summary>
    public const float kOutroDialougeZoom = 3.25f;

    [Header("References")]
    [SerializeField] private WunderCamera _camera;
    [SerializeField] private DDE_Chu _chu;
    
    [Header("Points")]
    [SerializeField] private Transform _mummyDialoguePoint;
    [SerializeField] private Transform _outroDialoguePoint;
    [SerializeField] private Transform _initPoint;
    [SerializeField] private Transform _searchPoint;
    
    [Header("Borders")]
    [SerializeField] private WunderCameraExtra.WunderCameraZone _leftIntroBorder;
    [SerializeField] private WunderCameraExtra.WunderCameraZone _leftOutroBorder;
    
    [Header("Values")]
    [SerializeField] private float _camTweenSpeed = 2f;
    [SerializeField] private float _initZoom = 4f;

    [Header("ZoomModifiers")]
    [SerializeField] private REV_ZoomModifier _introModifier;
    [SerializeField] private REV_ZoomModifier _searchModifier;
    [SerializeField] private REV_ZoomModifier _outroModifier;

    /// <summary>
    /// Handle from the last AddChuFollow. Each add overwrites it, and RemoveChuFollow removes only
    /// this handle.
    /// </summary>
    private WunderCameraExtra.TransformFollowerTarget _followerTransform;

    public WunderCamera wunderCamera => _camera;

    public void Init()
    {
        InitBorders();
        InitZoomModifiers();
        BindConversationEvents();
        Subscribe();
    }

    private void Subscribe()
    {
        DDE_Manager.I.sceneEventRaised += OnSceneEventRaised;
        DDE_Manager.I.onChallengeLeft += OnChallengeLeft;
    }

    private void Unsubscribe()
    {
        // Skips unsubscribing when the manager singleton is already gone, for example during scene
        // teardown.
        if (!DDE_Manager.isDestroyed)
        {
            DDE_Manager.I.sceneEventRaised -= OnSceneEventRaised;
            DDE_Manager.I.onChallengeLeft -= OnChallengeLeft;
        }
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void OnSceneEventRaised(DDE_SceneEvent sceneEvent)
    {
        switch (sceneEvent)
        {
            // Reaching the search point swaps the borders: the intro border turns off and the
            // outro border turns on.
            case DDE_SceneEvent.ChuReachedSearchPoint:
                _leftIntroBorder.state = false;
                _leftOutroBorder.state = true;
                break;
            case DDE_SceneEvent.ChuReachedExitPoint:
                // At the exit the outro border is cancelled and following stops before the tween,
                // so the follower does not fight the X move.
                _leftOutroBorder.Cancel();
                RemoveChuFollow();
                DoCameraMoveTween(_outroDialoguePoint.position, kOutroDialougeZoom);
                break;
        }
    }

    private void OnChallengeLeft()
    {
        // Clears every follow target, not just the character handle, then snaps to the search
        // framing.
        _camera.follower.RemoveAllTargets();
        UpdateCamToSceneState(DDE_SceneState.Search);
    }

    private void UpdateCamPos(Vector3 position)
    {
        _camera.transform.position = position;
    }

    private void UpdateCamZoom(float zoom)
    {
        _camera.zoom = zoom;
    }

    /// <summary>
    /// Snaps position and zoom instantly without a tween. Usual disables only the outro and search
    /// modifiers and leaves the intro modifier as it is. Search turns only the intro modifier off.
    /// </summary>
    public void UpdateCamToSceneState(DDE_SceneState state)
    {
        switch (state)
        {
            case DDE_SceneState.Usual:
                UpdateCamPos(_initPoint.position);
                UpdateCamZoom(_initZoom);
                DisableZoomModifiers();
                break;
            case DDE_SceneState.Search:
                UpdateCamPos(_searchPoint.position);
                UpdateCamZoom(kSearchZoom);   
                _introModifier.UpdateState(false);
                break;
        }
    }

    private void BindConversationEvents()
    {
        DDE_Manager.I.BindDialogueEventOnPrimary(DDE_DialogueEventName.MummyDialogueStart, OnStartDialogueWithMummy);
        DDE_Manager.I.BindDialogueEventOnPrimary(DDE_DialogueEventName.SkipChuStuckPhrase, OnChuSkipStuckPhrase);
        DDE_Manager.I.BindDialogueEventOnPrimary(DDE_DialogueEventName.SkipChuFindRocketPhrases, OnSkipChuFindRocketPhrases);
        // The end of the rocket dialogue only stops following, and the camera stays where it is.
        DDE_Manager.I.BindDialogueEventOnPrimary(DDE_DialogueEventName.LeaveRocketDialogueFinished, RemoveChuFollow);
    }

    private void OnSkipChuFindRocketPhrases()
    {
        _outroModifier.UpdateState(true);
    }

    private void InitZoomModifiers()
    {
        var followTransform = DDE_Manager.I.chu.transform;
        
        _introModifier.Init(followTransform);
        _searchModifier.Init(followTransform);
        _outroModifier.Init(followTransform);
    }

    private void InitBorders()
    {
        _leftIntroBorder.state = true;
        _leftOutroBorder.state = false;
    }

    [Button]
    public void AddChuFollow()
    {
        _followerTransform = _camera.follower.AddTarget(_chu.transform);
    }

    [Button]
    public void RemoveChuFollow()
    {
        _camera.follower.RemoveTarget(_followerTransform);
    }

    private void OnStartDialogueWithMummy()
    {
        RemoveChuFollow();
        DoCameraMoveTween(_mummyDialoguePoint.position);
        _introModifier.UpdateState(false);
    }

    private void OnChuSkipStuckPhrase()
    {
        AddChuFollow();
        _searchModifier.UpdateState(true);
    }

    private void DoCameraMoveTween(Vector3 position)
    {
        // Vector2.Distance drops Z, so X and Y both count toward duration even though only X
        // moves. From (0,0) to (6,8) at speed 2 the distance is 10, giving a 5 s X move that
        // starts 1 s later.
        var duration = Vector2.Distance(_camera.transform.position, position) / _camTweenSpeed;
        _camera.transform.DOMoveX(position.x, duration).SetDelay(1f);
    }

    private void DoCameraMoveTween(Vector3 position, float targetZoom)
    {
        var duration = Vector2.Distance(_camera.transform.position, position) / _camTweenSpeed;
        // Zoom and move share the same duration and delay, so they start and finish together.
        WunderCameraHelper.DoZoom(_camera, targetZoom, duration).SetDelay(1f);
        _camera.transform.DOMoveX(position.x, duration).SetDelay(1f);
    }

    /// <summary>
    /// The intro modifier is not touched here; Usual leaves it in its current state.
    /// </summary>
    private void DisableZoomModifiers()
    {
        _outroModifier.UpdateState(false);
        _searchModifier.UpdateState(false);
    }
}
