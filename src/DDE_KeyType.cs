/// <summary>
/// Keys Chu can find and use on locked objects.
/// </summary>
public enum DDE_KeyType
{
	Clothes,
}
