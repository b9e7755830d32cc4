/*
 * A wheel vehicle whose usual hits fire the repair animator trigger in Tutorial mode and are
 * ignored in Real mode. The hit subscription is added after base Init and removed after base
 * OnDestroy.
 */
using DALRITRO.Utilities.VFX;

public class TutorialVehicleController : WheelVehicleController
{
    public enum Mode { Tutorial, Real }

    /// <summary>
    /// Defaults to Tutorial, the first value of the enum.
    /// </summary>
    private Mode _mode;

    public Mode mode { get => _mode; set => _mode = value; }

    public override void Init(UnityEngine.Transform root, VehicleEffectsContainer effects)
    {
        base.Init(root, effects);
        Subscribe();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Unsubscribe();
    }

    private void OnHit(IVehicleDamager a)
    {
        switch (_mode)
        {
            case Mode.Tutorial:
                InstantRepair();
                break;
        }
    }

    private void Subscribe()
    {
        onUsualHit += OnHit;
    }

    private void Unsubscribe()
    {
        onUsualHit -= OnHit;
    }

    private void InstantRepair()
    {
        _animator.SetTrigger(BaseVehicleController.kRepairTriggerHash);
    }
}
