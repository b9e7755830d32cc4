/*
 * Decoration generator for wall splits. Before the base initialization, it initializes its preset
 * and writes its deco and wall generator arrays into the shared data asset, the type
 * BaseWallSplitDecoration reads its generators from on spawn. Generation pauses while the event
 * gate trigger of an RMR race manager is possible or required. With another manager type, no gate
 * is captured and the base rule decides.
 */
using Race;
using DALRITRO.Utilities;
using UnityEngine;

public class WallSplitDecorationGenerator : DecorationGenerator
{
    [Header("Spec."), SerializeField]
    private ValleyWallSplitDecorationPreset _preset;

    [SerializeField]
    private WallSplitSharedData _sharedData;

    [SerializeField]
    private TickableGenerator[] _decoGenerators;

    [SerializeField]
    private TickableGenerator[] _wallGenerators;

    private RMEGate_Trigger _eventGateTrigger;

    protected override bool _canGenerate
    {
        get
        {
            var isTriggered = false;
            if (_eventGateTrigger != null)
            {
                isTriggered = _eventGateTrigger.isPossible || _eventGateTrigger.isRequired;
            }
            return base._canGenerate && !isTriggered;
        }
    }

    private void OnDestroy()
    {
        // Clears the preset when the generator is destroyed, pairing the Init call.
        _preset.Clear();
    }

    public override void Init()
    {
        // The preset and shared data are set before base.Init, so they are ready before the base
        // initialization runs.
        _preset.Init();
        InitSharedData();
        CaptureEventGateTrigger();
        base.Init();
    }

    private void InitSharedData()
    {
        _sharedData.decoGenerators = _decoGenerators;
        _sharedData.wallGenerators = _wallGenerators;
    }

    private void CaptureEventGateTrigger()
    {
        var manager = UnitySemiSingleton<BaseRaceManager>.I as RMR_Manager;
        if (manager != null)
        {
            _eventGateTrigger = manager.eventGateTrigger;
        }
    }
}
