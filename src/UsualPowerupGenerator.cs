/// <summary>
/// Concrete powerup generator that uses the base behaviour unchanged.
/// </summary>
public class UsualPowerupGenerator : BasePowerupGenerator
{}
