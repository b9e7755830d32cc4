/// <summary>
/// Whether the companion (the second rider) is present, or fading in or out.
/// </summary>
public enum BroState
{
	Inactive,
	Appearing,
	Active,
	Disappearing,
}
