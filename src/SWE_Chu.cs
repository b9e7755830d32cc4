/*
 * Moves the player character through the scene: a locked walk from the appear point to the talk
 * point, a turn toward the mummy, free player walking with camera follow until a checkpoint is
 * reached, then a walk to the chair and sitting down. Each step stores a callback from SWE_Manager
 * and invokes it when the matching walk tween, animation event or checkpoint event arrives. The
 * camera is taken from SWE_Manager in Awake, so SWE_Manager.I must exist by then.
 */
using System;
using DarkTonic.MasterAudio;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class SWE_Chu : REV_BaseChuManager
{
    [SerializeField]
    private PhraseAwaitTrigger _turnToMummyAwait;
    
    [SerializeField]
    private Transform _chuTalkPoint;
    
    [SerializeField]
    private Transform _chuAppearPoint;

    [SerializeField]
    private Transform _chuChairChekPoint;
    
    [SerializeField]
    private Transform _chuChairSitPoint;

    [SerializeField]
    private REV_ChuChekPointHunter _checkPointHunter;

    [SerializeField]
    private AudioSource _chairSitSource;

    private WunderCamera _camera;
    WunderCameraExtra.BaseFollowerTarget _cameraFollower;

    private Action _onArriveToMusicScene;
    private Action _onChairSitDown;
    private Action _onAppearWalkComplete;

    private void Awake()
    {
        CaptureCamera();
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        SWE_ChuAnimationEventsHandler.chuSatOnChair += OnChairSitDown;
        SWE_ChuAnimationEventsHandler.chuTurnToMummy += OnTurnToMummyFinish;
        REV_ChuChekPointHunter.onCheckPointReached += OnReachedCheckPoint;
    }

    private void Unsubscribe()
    {
        SWE_ChuAnimationEventsHandler.chuSatOnChair -= OnChairSitDown;
        SWE_ChuAnimationEventsHandler.chuTurnToMummy -= OnTurnToMummyFinish;
        REV_ChuChekPointHunter.onCheckPointReached -= OnReachedCheckPoint;
    }

    private void CaptureCamera()
    {
        _camera = SWE_Manager.I.wunderCamera;
    }

    public void LookAtMusicScene()
    {
        Idle();
    }

    /// <summary>
    /// Unlocks walking and adds the character as a camera follow target; both are undone when a
    /// checkpoint is reached.
    /// </summary>
    public void SetControllableByPlayer(Action onArriveToMusicScene)
    {
        _onArriveToMusicScene = onArriveToMusicScene;
        
        _walkManager.Unlock();

        _cameraFollower = _camera.follower.AddTarget(_chuTransform, Vector2.right);

        Idle();
    }

    /// <summary>
    /// Snaps to the appear point and locks walking, so the entrance walk cannot be steered by the
    /// player.
    /// </summary>
    public void Appear(Action onArriveComplete)
    {
        _onAppearWalkComplete = onArriveComplete;
        
        _walkManager.Lock();
        _chuTransform.position = _chuAppearPoint.position;
        
        MoveLocalX(_chuTalkPoint.localPosition.x, OnAppearWalkComplete);
    }

    public void TurnToMummy()
    {
        Turn();
    }

    public void MoveToChair(Action onChairSitDown)
    {
        _onChairSitDown = onChairSitDown;

        MoveLocalX(_chuChairSitPoint.localPosition.x, OnMovedToChairPoint, 1.5f);
    }

    /// <summary>
    /// Marks the waiting phrase trigger ready, so the dialogue continues only after the turn
    /// animation ends.
    /// </summary>
    private void OnTurnToMummyFinish()
    {
        _turnToMummyAwait.MarkAsReady();
    }

    private void OnAppearWalkComplete()
    {
        Look();
        
        _onAppearWalkComplete.InvokeSafe();
    }

    private void OnMovedToChairPoint()
    {
        Sit();
    }

    /// <summary>
    /// Plays the chair sound on the animation frame where the character is seated, then hands
    /// control back to the caller.
    /// </summary>
    private void OnChairSitDown()
    {
        _chairSitSource.Play();
        
        _onChairSitDown.InvokeSafe();
    }

    /// <summary>
    /// Any checkpoint triggers this, whichever one it is. It locks walking, stops the walk
    /// animation, reports arrival and stops the camera follow.
    /// </summary>
    private void OnReachedCheckPoint(REV_ChuCheckPoint checkPoint)
    {
        _walkManager.Lock();
        
        SetWalkAnimState(false);
        Look();

        _onArriveToMusicScene.InvokeSafe();
        _camera.follower.RemoveTarget(_cameraFollower);
    }
}
