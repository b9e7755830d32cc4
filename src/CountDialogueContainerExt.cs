/// <summary>
/// The out form of CountDialogueContainer.TryGet (a class cannot declare both a ref and an out
/// overload, and callers use both).
/// </summary>
public static class CountDialogueContainerExt
{
	public static bool TryGet(this CountDialogueContainer container, CountDialogueContainer.RemainCountData key, out BaseDialogue[] result)
	{
		result = null;
		return container.TryGet(key, ref result);
	}
}
