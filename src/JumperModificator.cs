/*
 * Makes the vehicle jump and plays a jumper effect on each wheel. Init uses Create to make two
 * separate holders under the back and front wheel transforms and initializes them with false and
 * true. Use fires both holders and starts the vehicle jump with the preset, but only while the
 * vehicle condition reports that it can jump.
 */
using UnityEngine;

public class JumperModificator : BaseModificator
{
    [SerializeField] private Transform _backWheel;
    [SerializeField] private Transform _frontWheel;
    [SerializeField] private JumperModificatorPreset _config;

    private JumperModificatorHolder _backHolder;
    private JumperModificatorHolder _frontHolder;

    public override ModificatorName type { get { return ModificatorName.Jumper; } }
    /// <summary>
    /// This ignores the base availability and checks only the vehicle condition.
    /// </summary>
    public override bool isAvailable
    {
        get
        {
            return _vehicle.condition.isJumpable;
        }
    }

    public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
    {
        base.Init(vehicle, owner, dispatcher);

        _backHolder = (JumperModificatorHolder)dispatcher.Create(type, _backWheel);
        _frontHolder = (JumperModificatorHolder)dispatcher.Create(type, _frontWheel);
        
        _backHolder.Init(false);
        _frontHolder.Init(true);
    }
    public override bool Use()
    {
        bool isAvailable = this.isAvailable;
        if (isAvailable)
        {
            _backHolder.Use();
            _frontHolder.Use();

            _vehicle.Jump(_config);
            InformOnAnyUse();
        }
        return isAvailable;
    }
}
