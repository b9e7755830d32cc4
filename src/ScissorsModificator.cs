/// <summary>
/// Starts a scissors effect through a holder fetched or created in Init. Use has no availability
/// check, so every call starts the holder, reports the use and returns true.
/// </summary>
public class ScissorsModificator : BaseModificator
{
	private ScissorsModificatorHolder _holder;

	public override ModificatorName type { get { return ModificatorName.Scissors; } }

	public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
	{
		base.Init(vehicle, owner, dispatcher);

        _holder = (ScissorsModificatorHolder)dispatcher.GetOrCreate(type, transform);
	}
	public override bool Use()
	{
		_holder.Use();
		InformOnAnyUse();
		return true;
	}
}
