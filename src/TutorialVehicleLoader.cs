/// <summary>
/// Loads the tutorial car through the usual vehicle loader.
/// </summary>
public class TutorialVehicleLoader : UsualVehicleLoader
{
    protected override CarName carName => CarName.Tutorial;
}
