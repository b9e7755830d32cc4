/*
 * Drives a two-step slam. Up makes the vehicle jump with wheel effects when it can; Down ends the
 * owner's propeller and pushes the vehicle down at the preset velocity. Callers go through
 * Use(State), since the parameterless Use does nothing and returns false. The salt collect point
 * is exposed for other code to read.
 */
using UnityEngine;

public class SlamModificator : BaseModificator
{
    public enum State
    {
        Up,
        Down
    }

    [SerializeField] private Transform _backWheel;
    [SerializeField] private Transform _frontWheel;
    [SerializeField] private SlamModificatorPreset _config;
    [SerializeField] private Transform _saltCollectPoint;

    private JumperModificatorHolder _backHolder;
    private JumperModificatorHolder _frontHolder;

    public override ModificatorName type { get { return ModificatorName.Slam; } }
    public override bool isAvailable { get { return _vehicle.condition.isJumpable; } }

    public Transform saltCollectPoint { get { return _saltCollectPoint; } }

    public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
    {
        base.Init(vehicle, owner, dispatcher);

        _backHolder = (JumperModificatorHolder)dispatcher.GetOrCreate(type, _backWheel);
        _frontHolder = (JumperModificatorHolder)dispatcher.GetOrCreate(type, _frontWheel);
    }
    public override bool Use()
    {
        return false;
    }
    /// <summary>
    /// Only Down reports the use and returns true. Up returns false even when the jump starts.
    /// </summary>
    public bool Use(State state)
    {
        switch (state)
        {
            case State.Up:
                return SlamUp();
            case State.Down:
                InformOnAnyUse();
                return SlamDown();
        }

        return false;
    }

    private bool SlamUp()
    {
        bool isUsable = isAvailable;

        if (isUsable)
        {
            _backHolder.Use();
            _frontHolder.Use();

            _vehicle.Jump(_config);
        }

        return false;
    }
    private bool SlamDown()
    {
        // Any active propeller is ended before the downward velocity is applied.
        _owner.Unuse(ModificatorName.Propeller);
        _vehicle.SlamDown(_config.downVelocity);

        return true;
    }
}
