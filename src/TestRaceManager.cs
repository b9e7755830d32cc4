/// <summary>
/// A race manager subclass that adds nothing to BaseRaceManager.
/// </summary>
public class TestRaceManager : BaseRaceManager
{
}
