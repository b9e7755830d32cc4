/// <summary>
/// Concrete couple component that adds nothing to BaseBacklightButtonCouple's behaviour.
/// </summary>
public class UIBacklightButtonCouple : BaseBacklightButtonCouple {}
