/// <summary>
/// A trigger whose own T gives it its own static isEnabled flag and onEnter event.
/// </summary>
public class TutorialPauseVehicleTrigger : BaseTutorialVehicleTrigger<TutorialPauseVehicleTrigger>
{
    
}
