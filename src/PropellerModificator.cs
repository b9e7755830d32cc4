/*
 * Lifts the vehicle into a timed hover and announces the start and end through static events
 * shared by all instances. Use asks the vehicle to hover, starts the holder and schedules Unuse
 * after the takeoff plus keep duration. Unuse cancels that schedule, resets the camera height
 * offset, clears the hovering flag and stops the holder.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

public class PropellerModificator : BaseModificator
{
	[SerializeField] private PropellerModificatorPreset _config;

	private PropellerModificatorHolder _holder;

	private Coroutine _coroutine;

	public override ModificatorName type { get { return ModificatorName.Propeller; } }

	public static event Action onUse;
	public static event Action onUnuse;

	public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
	{
		base.Init(vehicle, owner, dispatcher);

		_holder = (PropellerModificatorHolder)dispatcher.GetOrCreate(type, transform);
	}
	public override bool Use()
	{
		bool isAvailable = !_isInUse;

		if (isAvailable)
		{
            float height = _config.height;
            float keepDuration = _config.keepDuration;
            float takeoffDuration = _config.takeoffDuration;

			// The timer covers the climb as well as the hover. A 0.5 s takeoff plus a 3 s keep
			// ends the hover 3.5 s after Use.
			float useDuration = takeoffDuration + keepDuration;

			_coroutine = StartCoroutine(CoroutineUtility.DelayedAction(Unuse, useDuration));
            _vehicle.Hover(height, takeoffDuration, keepDuration);
			_holder.Use();

			_isInUse = true;

			InformOnAnyUse();

			DelegateUtility.InvokeSafe(onUse);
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

		CoroutineUtility.StopCoroutineSafe(this, ref _coroutine);

        _vehicle.cameraController.UnsetOffsetHeight(0.25f);

        StopHover();
		_holder.Unuse();

		DelegateUtility.InvokeSafe(onUnuse);
	}

    private void StopHover()
    {
        // The whole condition is assigned back, so the change reaches the vehicle even if the
        // property hands out a copy.
        var condition = _vehicle.condition;
        condition.isHovering = false;
        _vehicle.condition = condition;
    }
}
