/*
 * Picks a random dialogue from a container, returning null for a null container or an empty array.
 */
using DALRITRO.Utilities;

public static class DialogueContainerHelper
{
	public static BaseDialogue GetRandomDialogue(this DialogueContainer dialogues)
	{
		BaseDialogue result = null;
		if (dialogues != null)
		{
			BaseDialogue[] array = dialogues.array;
			if (array.Length > 0)
			{
				result = array.Random<BaseDialogue>();
			}
		}
		return result;
	}
}
