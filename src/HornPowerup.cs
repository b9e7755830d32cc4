/*
 * Non-catchable powerup that starts the race pet. Its spawn weight is zero when no pet is
 * available, when there is no controller, or while the pet is already running. Bridges drop the
 * spawn, and other surfaces follow the base rules. A take plays the use animation and sound, runs
 * the pet, raises onTake and returns true.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

public class HornPowerup : BasePowerup
{
    private static readonly int kUseTriggerHash = Animator.StringToHash("Use");

    public static event Action onTake;

    public override float probabilityFactor
    {
        get
        {
            // A weight of zero keeps the horn from spawning when no pet can run or one is already
            // running.
            if (!_isPetAvailable || _petController == null || _petController.isPetRunning)
                return 0f;
            return 1f;
        }
    }

    [SerializeField]
    private HornPowerupPreset _preset = default;
    [SerializeField]
    private GameObject _root = default;
    [SerializeField]
    private AudioSource _audio = default;
    [SerializeField]
    private Animator _animator = default;

    private bool _isTaken = false;

    private bool _isPetAvailable; 
    private Race.RacePetController _petController;

    protected override void SetBasePreset()
    {
        _basePreset = _preset;
    }

    protected override void SetIsCatchable()
    {
        _isCatchable = false;
    }

    public override SpawnState CanSpawn(BaseSurface surface)
    {
        if (null != surface)
        {
            var type = surface.type;
            if (type == SurfaceType.Bridge)
                return SpawnState.Drop;
        }
        return base.CanSpawn(surface);
    }

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        
        _petController = BaseRaceManager.I.petController;
    }
    
    public override void OnPop()
    {
        base.OnPop();
        _root.SetActive(true);
    }

    public override void OnPush()
    {
        base.OnPush();
        _root.SetActive(false);
    }
    
    public override void OnSpawn(Vector3 point, bool isHinted = false)
    {
        base.OnSpawn(point, isHinted);
        _isTaken = false;
    }

    public override void InitPrefab()
    {
        base.InitPrefab();
        
        _petController = BaseRaceManager.I.petController;
        // The generator reads probabilityFactor from the prefab each config holds, so availability
        // is cached on the prefab here; without a controller it stays false.
        if (_petController != null)
            _isPetAvailable = _petController.isPetAvailable;
    }

    protected override bool OnTake(BaseCollectableTaker taker)
    {
        var vehicle = taker.vehicle;
        // _isTaken is reset in OnSpawn, so each spawn can be taken once.
        if (_isTaken)
            return false;
            
        _isTaken = true;
        _animator.SetTrigger(kUseTriggerHash);
        _audio.Play();
        _petController.Run();
        onTake.InvokeSafe();

        return true;
    }
}
