/*
 * Runs a pooled quest in which bats wake when the spot scrolls into view. The horn, a used CVAK
 * art or the vehicle driving in scares them off, after which the GuanoIndicator fill decides
 * success or failure. OnInstantiate caches references and wires the indicator once, OnPop places
 * bats, OnSpawn starts polling visibility, and OnPush resets everything and deactivates the
 * object. Activation and deactivation drive Subscribe and Unsubscribe, so horn and art events are
 * heard only while the quest is popped.
 */
using System.Collections;
using DALRITRO.Utilities;
using UnityEngine;

public class GuanoQuest : BaseQuestObstacle
{
    // @formatter:off
    [SerializeField] private Transform[]       _batsPositionHolders;
    [SerializeField] private GuanoQuestBat[]   _bats;
    [SerializeField] private GuanoQuestPreset  _preset;
    
    [SerializeField] private GuanoIndicator    _indicator;
    [SerializeField] private AudioSource       _frightAudio;
    [SerializeField] private SimpleAchievement _achievement;
    // @formatter:on

    private Coroutine         _visibilityCoroutine;
    private WunderCameraAnchors _anchors;
    
    private GameObject _gameObject;
    
    private int      _involvedBatsCount;
    private bool     _isVisible;
    /// <summary>
    /// Set by the first successful fright and cleared only in OnPush, so bats fly and the indicator
    /// is shown once per spawn.
    /// </summary>
    private bool     _isFrightened;

    public override QuestName questName => QuestName.KC_Guano;

    public override void OnInstantiate()
    {
        base.OnInstantiate();

        _gameObject = base.gameObject;
        _anchors = BaseRaceManager.I.camera.anchors;
        
        InitBats();
        InitIndicator();
        EnableVehicleHornIfRequired();
    }

    private void InitIndicator() => _indicator.Init(OnSuccess, OnFail);
    
    public override void OnPop()
    {
        base.OnPop();
        _gameObject.SetActive(true);
        ArrangeBats();
    }

    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);
        CheckVisibility();
    }

    public override void OnPush()
    {
        base.OnPush();
        RestoreBats();
        HideIndicator();
        this.StopCoroutineSafe(ref _visibilityCoroutine);
        _isVisible = false;
        _isFrightened = false;
        _gameObject.SetActive(false);
    }

    private void OnEnable()  => Subscribe();
    private void OnDisable() => Unsubscribe();

    private void OnSuccess()
    {
        _passState = QuestObstaclePassState.Success;
        Perform();
        QuestObstaclePassInformer.InformOnPass(this);
    }
    
    private void OnFail()
    {
        _passState = QuestObstaclePassState.Failure;
        QuestObstaclePassInformer.InformOnPass(this);
    }

    private void CheckVisibility()
    {
        _visibilityCoroutine = StartCoroutine(VisibilityCoroutine());
    }

    private IEnumerator VisibilityCoroutine()
    {
        // Polls each frame until the quest's x reaches the camera's right anchor, then wakes the
        // bats and ends on its own.
        while (!_isVisible)
        {
            var rightBorder = _anchors[WunderCamera.Anchor.Right].x;
            if (_transform.position.x <= rightBorder)
            {
                _isVisible = true;
                OnBecameVisibleInCamera();
            }

            yield return null;
        }
    }
    
    private void EnableVehicleHornIfRequired()
    {
        var mainQuest = QuestManager.I.mainQuest;
        var shouldEnable = mainQuest && questName == mainQuest.questName;
        // Only ever sets hasRings to true, and only when this quest is the main quest.
        if (shouldEnable) BaseRaceManager.I.vehicle.horn.hasRings = true;
    }
    
    private bool OnFrightAttempt()
    {
        // A fright needs the bats awake and succeeds at most once per spawn. The return value
        // tells callers whether this call caused it.
        if (!_isVisible || _isFrightened) return false;
        
        _isFrightened = true;
        this.StopCoroutineSafe(ref _visibilityCoroutine);
        FrightBats();
        ShowIndicator();
        return true;
    }

    private void OnVehicleHorn() => OnFrightAttempt();

    private void OnArtClosed(Art art, bool used)
    {
        // OnFrightAttempt runs only for a used CVAK art while not yet frightened. The achievement
        // fires only when that attempt actually frightens the bats.
        if (!_isFrightened & used & ArtName.CVAK == art.artName && OnFrightAttempt())
            _achievement.Trigger();
    }

    private void OnBecameVisibleInCamera() => WakeUpBats();

    private void InitBats()
    {
        var batsCount = _bats.Length;
        for (var i = 0; i < batsCount; i++) _bats[i].Init();
    }

    private void ArrangeBats() 
    {
        _batsPositionHolders.Shuffle();
        // Uses as many bats as the preset asks for, capped by the number of bats and holders:
        // preset 5 with 4 bats and 6 holders gives 4. The shuffle varies which holders are used on
        // each pop.
        _involvedBatsCount = Mathf.Min(_preset.batsCount, _bats.Length, _batsPositionHolders.Length);
        for (var i = 0; i < _involvedBatsCount; i++)
        {
            var bat = _bats[i];
            var pos = _batsPositionHolders[i].localPosition;
            bat.Spawn(pos);
        }
    }

    private void WakeUpBats()
    {
        for (var i = 0; i < _involvedBatsCount; i++) _bats[i].WakeUp();
    }

    private void FrightBats()
    {
        for (var i = 0; i < _involvedBatsCount; i++) _bats[i].Fly();
        _frightAudio.Play();
    }

    private void RestoreBats()
    {
        for (var i = 0; i < _involvedBatsCount; i++) _bats[i].Restore();
    }

    private void ShowIndicator() 
    {
        _indicator.Show();
    }

    private void HideIndicator()
    {
        _indicator.Restore();
    }

    private void Subscribe()
    {
        BaseRaceManager.I.vehicle.onHornUse += OnVehicleHorn;
        Art.onClosed += OnArtClosed;
    }

    private void Unsubscribe()
    {
        // During teardown the race manager or its vehicle may already be gone, so the horn handler
        // is removed only when both still exist.
        if (!BaseRaceManager.isDestroyed)
        {
            var vehicle = BaseRaceManager.I.vehicle;
            if (null != vehicle)
                vehicle.onHornUse -= OnVehicleHorn;
        }
        
        Art.onClosed -= OnArtClosed;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("VehicleBody"))
            OnVehicleTrigger();
    }

    private void OnVehicleTrigger()
    {
        // The fright comes first so that Show puts the indicator in Shown before Fill checks for
        // it. If the bats are not visible yet, the fright fails and Fill does nothing.
        OnFrightAttempt();
        _indicator.Fill();
    }
}
