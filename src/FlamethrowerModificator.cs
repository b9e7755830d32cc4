/*
 * Runs a timed flamethrower effect through a holder fetched or created by the dispatcher. Use
 * starts the holder and schedules Unuse after the preset keep duration. Unuse cancels that
 * schedule and stops the holder, whether the timer calls it or other code calls it earlier.
 * Selection changes are forwarded to the holder.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class FlamethrowerModificator : BaseModificator
{
	[SerializeField] private FlamethrowerModificatorPreset _preset;

	private FlamethrowerModificatorHolder _holder;

	private Coroutine _coroutine;

	public override ModificatorName type { get { return ModificatorName.Flamethrower; } }

	public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
	{
		base.Init(vehicle, owner, dispatcher);

        _holder = (FlamethrowerModificatorHolder)dispatcher.GetOrCreate(type, transform);
	}
	public override bool Use()
	{
		// A second Use while the flame is on returns false and does not restart the timer.
		bool isAvailable = !_isInUse;
        if (isAvailable)
        {
            InformOnAnyUse();

            float keepDuration = _preset.keepDuration;
            _coroutine = StartCoroutine(CoroutineUtility.DelayedAction(Unuse, keepDuration));

            _holder.Use();
            _isInUse = true;
        }
        return isAvailable;
    }
	public override void Unuse()
	{
        if (!_isInUse)
        {
            return;
        }

		base.Unuse();

        // Cancelling the timer here keeps the delayed call from this use from firing after the use
        // has ended.
        CoroutineUtility.StopCoroutineSafe(this, ref _coroutine);
        _holder.Unuse();
	}

    protected override void SelectInternal()
    {
        _holder.Select();
    }

    protected override void UnselectInternal()
    {
        _holder.Unselect();
    }
}
