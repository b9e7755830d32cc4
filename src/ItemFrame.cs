/// <summary>
/// Frame variant of an inventory slot. Other values index the slot's frame objects; NONE shows
/// none, so it lies outside that range.
/// </summary>
public enum ItemFrame
{
	NONE = -1,
}
