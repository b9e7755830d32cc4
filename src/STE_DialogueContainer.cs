/*
 * Picks a random dialogue from the inherited list, passing the previously returned index to
 * RandomExcept to avoid a repeat.
 */
using DALRITRO.Utilities;

public class STE_DialogueContainer : DialogueContainer
{
    int _lastIndex = -1;

    public BaseDialogue GetRandomDialogueExceptLast()
    {
        BaseDialogue[] dialogues = _list.list;
        _lastIndex = RandomUtility.RandomExcept(0, dialogues.Length, _lastIndex);

        return dialogues[_lastIndex];
    }
}
