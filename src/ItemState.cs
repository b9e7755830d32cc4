/// <summary>
/// State of a shop item's buy button.
/// </summary>
public enum ItemState
{
	Buy,
	CantBuy,
	Use,
	Using,
}
