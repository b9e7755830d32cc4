/// <summary>
/// Names of the button sprite sets in a ButtonSpritePresetContainer.
/// </summary>
public enum ButtonName
{
	Yes,
	No,
	Buy,
	BuySplitted,
	CantBuy,
	CantBuySplitted,
	Use,
	Using,
	Refund,
	CantRefund,
}
