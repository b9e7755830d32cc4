/*
 * Keeps a storm shield up for the preset duration, or longer while forceKeep is set, and drops it
 * on any hit taken while the vehicle is vulnerable. Use starts a frame-counting coroutine and the
 * holder. The coroutine, the holder's onUnuse and the hit handler all end in Unuse, whose in-use
 * guard makes repeat calls harmless.
 */
using System.Collections;
using DALRITRO.Utilities;
using UnityEngine;

public class StormshieldModificator : BaseModificator
{
	[SerializeField] private StormshieldModificatorPreset _preset;

	private StormshieldModificatorHolder _holder;

	private Coroutine _coroutine;

	private bool _forceKeep;

	public override ModificatorName type { get { return ModificatorName.Stormshield; } }

	public bool forceKeep    
	{ 
		get
		{
			return _forceKeep;
		}
		set
		{
			_forceKeep = value;
		}

	}

	public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
	{
		base.Init(vehicle, owner, dispatcher);

        _holder = (StormshieldModificatorHolder)dispatcher.GetOrCreate(type, transform);
        _holder.onUnuse += Unuse;

		_vehicle.onUsualHit += OnHit;
	}
	public override bool Use()
	{
		bool isAvailable = !_isInUse;
		if (isAvailable)
		{
			_coroutine = StartCoroutine(UseCoroutine());

			_isInUse = true;
			_holder.Use();

			InformOnAnyUse();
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
        _holder.Unuse();
	}

	private IEnumerator UseCoroutine()
	{
		float time = 0f;
		float keepDuration = _preset.keepDuration;

		// With a 5 s keep duration the shield ends after about 5 s. If forceKeep is true at that
		// point, the shield stays until forceKeep turns false and then ends on the next frame,
		// because the counted time is already past the limit.
		while (time < keepDuration || _forceKeep)
		{
            float deltaTime = Time.deltaTime;
			time += deltaTime;
			yield return null;
		}

		Unuse();
	}
	private void OnHit(IVehicleDamager damager)
	{
        if (_vehicle.isInvulnerable)
        {
            return;
        }

		// The shield ends whatever the damager is.
		Unuse();
	}

    private static bool IsDangerous(IVehicleDamager damager)
    {
        if (null == damager)
        {
            return false;
        }

        DamagerType damagerType = damager.damagerType;
        switch (damagerType)
        {
            case DamagerType.Lake:
                return false;
        }

        return true;
    }
}
