/// <summary>
/// Starts a pick effect through a dispatcher holder. Both isUsed and isAvailable are read from the
/// holder's own isInUse, so the holder alone decides when the pick is busy. Use refuses while the
/// holder is in use; otherwise it starts the holder and reports the use.
/// </summary>
public class PickModificator : BaseModificator
{
	private PickModificatorHolder _holder;

	public override ModificatorName type { get { return ModificatorName.Pick; } }
	public override bool isUsed { get { return _holder.isInUse; } }
	public override bool isAvailable { get { return !_holder.isInUse; } }

	public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
	{
		base.Init(vehicle, owner, dispatcher);

        _holder = (PickModificatorHolder)dispatcher.GetOrCreate(type, transform);
	}
	public override bool Use()
	{
		bool isAvailable = this.isAvailable;
		if (isAvailable)
		{
			_isInUse = true;
			_holder.Use();

			InformOnAnyUse();

			return true;
		}

		return isAvailable;
	}
}
