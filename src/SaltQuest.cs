/*
 * A quest obstacle with a detonator handle that blows up a salt pile. On spawn it takes a pile
 * from the shared pool, places it at the spawn point shifted by the preset offset, and passes its
 * own Recycle and Perform as the pile's callbacks. The first vehicle contact with the detonator
 * disarms it, and it presses the handle only when the vehicle's vertical velocity is at or below
 * the preset threshold. The press tween then explodes the pile, and each collected salt piece
 * calls Perform.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class SaltQuest : BaseQuestObstacle
{
    private const string kPileParallaxKey = "SaltPiles";

    [SerializeField]
    private SaltQuestPreset _preset;
    [SerializeField, Optional]
    private BaseAppliableSegmentGenerator _segmentGenerator;

    [Header("Detonator")]
    [SerializeField]
    private Transform _handle;
    [SerializeField]
    private SaltDetonatorTrigger _trigger;
    [SerializeField]
    private Transform _pressedHandlePoint;

    private GameObject _gameObject;
    private BaseVehicleController _vehicle;

    private SaltPilesPool _pilesPool;
    private SaltPile _pile;

    private Vector2 _defaultHandlePosition;

    private Tween _pressTween;

    public override QuestName questName
    {
        get { return QuestName.RM_Salt; }
    }

    public override BaseAppliableSegmentGenerator segmentGenerator
    {
        get { return _segmentGenerator; }
    }

    public override void OnInstantiate()
    {
        base.OnInstantiate();

        _gameObject = gameObject;
        _defaultHandlePosition = _handle.localPosition;
        _vehicle = BaseRaceManager.I.vehicle;

        _trigger.Init(OnVehicleTrigger);

        InitPilesPool();
    }

    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);

        _gameObject.SetActive(true);

        SpawnPile(point);
    }

    public override void OnPush()
    {
        base.OnPush();

        // Killing the press tween stops a pending explode call on the pile that was handed back.
        _pressTween.KillSafe(false);

        _handle.localPosition = _defaultHandlePosition;
        // Re-armed here because OnVehicleTrigger disarms the detonator after the first contact.
        _trigger.state = true;
        _passTrigger.state = true;
        _gameObject.SetActive(false);
    }

    private void OnVehicleTrigger()
    {
        float velocityForPress = _preset.pressVerticalVelTreshold;

        // A downward landing is needed: with a threshold of -5, a vehicle falling at -7 presses
        // the handle, but one at -2 does not.
        if (_vehicle.velocity.y <= velocityForPress)
        {
            Press();
        }

        // Disarmed whether or not it pressed, so each spawn gets one attempt.
        _trigger.state = false;
    }

    private void Press()
    {
        _pressTween = _handle.DOLocalMoveY(_pressedHandlePoint.localPosition.y, _preset.pressDuration)
                             .SetEase(Ease.Linear)
                             .OnComplete(_pile.Explode);

        _passTrigger.state = false;
    }

    private void InitPilesPool()
    {
        // Piles are parented under the camera parallax layer named by kPileParallaxKey.
        var parent = BaseRaceManager.I.cameraParallax[kPileParallaxKey].transform;

        var prefabs = _preset.pilePrefabs;
        int size = prefabs.Length;

        _pilesPool = SaltPilesPool.I;
        _pilesPool.Init(size, prefabs, parent);
    }

    private void SpawnPile(Vector2 point)
    {
        // Pool size is the number of prefabs, and the pool is built only by the first quest to
        // initialise it.
        _pile = _pilesPool.Pop();

        point.x += _preset.pileOffset;

        _pile.Init(point, Recycle, Perform);
    }

    /// <summary>
    /// Called once per collected salt piece, so each piece adds one step of quest progress.
    /// </summary>
    public override void Perform()
    {
        _passState = QuestObstaclePassState.Success;

        //Progress. Success!
        QuestManager.I.IncreaseDoneStepsCount(questName, 1);
    }
}
