/// <summary>
/// Which player holds control: the only player, or the primary or secondary one in co-op.
/// </summary>
public enum CoopState
{
	None,
	Single,
	Primary,
	Secondary,
}
