/// <summary>
/// Visual effects quality. Undefined means not chosen yet; Custom takes the player's own group.
/// </summary>
public enum EffectsLevel
{
	Undefined,
	Off,
	Low,
	Medium,
	High,
	Full,
	Custom,
}
