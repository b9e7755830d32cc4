/*
 * Battery that fills a 0–1 progress while active, driven by the vehicle's forward movement. Use
 * cancels the booster, activates the holder and starts a coroutine. Each frame it adds the
 * rightward x distance times fillSpeed, and each whole quest step crossed is reported to the quest
 * manager. Full progress unuses the battery, marks the holder complete and releases any UI
 * controller set through AssignController. Init restores progress from the quest's done step
 * count.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using SC.Math;
using DALRITRO.Utilities;

public class BatteryModificator : BaseModificator
{
    private const QuestName kQuestName = QuestName.DD_Battery;
    
    /// <summary>
    /// A static event, so one subscription hears every battery instance's unuse.
    /// </summary>
    public static event Action onUnuse;

    [SerializeField]
    private BatteryModificatorPreset _preset;
    private BatteryModificatorHolder _holder;
    private UIBatteryModificatorController _controller;
    private Transform _vehicleTransform;
    private Coroutine _progressCoroutine;
    
    private QuestManager _questManager;
    private Quest _quest;
    private float _progress;

    public override  ModificatorName type => ModificatorName.Battery;

    public BatteryModificatorPreset preset => _preset;

    public float progress
    {
        get => _progress;
        set
        {
            float prevProgress = _progress;
            
            _progress = Mathf.Clamp01(value);

            if (_quest && _questManager)
            {
                // Steps are counted by floor boundaries: with 10 required steps, going from 0.27
                // to 0.41 moves from step 2 to step 4 and reports 2.
                var prevStep = Mathf.FloorToInt(prevProgress * _quest.requiredStepCount);
                var nextStep = Mathf.FloorToInt(progress * _quest.requiredStepCount);
                var stepCount = nextStep - prevStep;

                if (stepCount > 0)
                {
                    _questManager.IncreaseDoneStepsCount( _quest, stepCount);
                }
            }

            // Checked on every set, so any later set while progress is at 1 calls OnFullProgress
            // again.
            if (_progress >= 1f)
            {
                OnFullProgress();
            }
        }
    }

    private void OnDestroy()
    {
        // Clearing the static event drops every subscriber, since static events outlive the
        // instance.
        onUnuse = null;
        CoroutineUtility.StopCoroutineSafe( this, ref _progressCoroutine);
    }

    public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
    {
        base.Init(vehicle, owner, dispatcher);
        _holder = (BatteryModificatorHolder) dispatcher.GetOrCreate(type, transform);
        _holder.Init(this);

        _vehicleTransform = vehicle.transform;

        _questManager = UnityAutoSingleton<QuestManager, UnityAutoSingleton.ImmortalAspect>.I;
        _quest = _questManager.GetQuest(kQuestName);
        if (_quest)
        {
            // For example, 3 of 10 steps done restores progress 0.3.
            _progress = (float)_quest.doneStepCount / (float)_quest.requiredStepCount;
        }
    }

    public override bool Use()
    {
        var isAvailable = false == _isInUse;
        
        if (isAvailable)
        {
            InformOnAnyUse();
            // Starting the battery cancels an active booster.
            _owner.Unuse(ModificatorName.Booster);
            _holder.Use();
            _isInUse = true;

            _progressCoroutine = StartCoroutine(ProgressCoroutine());
        }

        return isAvailable;
    }

    public override void Unuse()
    {
        if (false == _isInUse)
            return;            

        base.Unuse();

        _holder.Unuse();
        
        // The controller is dropped on unuse, so the next use needs a new AssignController call to
        // get a release on completion.
        _controller = null;
            
        DelegateUtility.InvokeSafe( onUnuse);
    }

    public override void Refuse()
    {
        Unuse();
    }

    public void AssignController( UIBatteryModificatorController controller)
    {
        _controller = controller;
    }

    private void OnFullProgress()
    {        
        // Cached before Unuse, because Unuse clears _controller.
        var controller = _controller;

        Unuse();
        
        _holder.isComplete = true;
        if(controller)
        {
            controller.Release();
        }
    }

    private IEnumerator ProgressCoroutine()
    {
        var fillSpeed   = _preset.fillSpeed;
        var prevMoment = _vehicleTransform.position.x;
        
        while(_isInUse)
        {
            var currMoment  = _vehicleTransform.position.x;
            // Backward motion adds nothing, since the difference is clamped at zero.
            var deltaMoment = Mathf.Max( 0f, currMoment - prevMoment);
            var deltaProgress = deltaMoment * fillSpeed;
            progress += deltaProgress;

            prevMoment = currMoment;

            yield return null;
        }
    }
}
