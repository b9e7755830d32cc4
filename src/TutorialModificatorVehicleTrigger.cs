/// <summary>
/// A trigger whose own T gives it a separate static isEnabled and onEnter.
/// </summary>
public class TutorialModificatorVehicleTrigger : BaseTutorialVehicleTrigger<TutorialModificatorVehicleTrigger>
{
    
}
