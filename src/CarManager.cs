using DALRITRO.Utilities;

/// <summary>
/// Survives scene loads and gives the car the player drives, kept in the active save slot.
/// </summary>
public sealed class CarManager : UnityAutoSingleton<CarManager, UnityAutoSingleton.ImmortalAspect>
{
	public CarName carName
	{
		get { return SaveManager.I.activeSlot.carName; }
		set { SaveManager.I.activeSlot.carName = value; }
	}
}
