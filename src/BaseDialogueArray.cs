/*
 * A serializable array of dialogue assets, kept as its own type.
 */
using System;

[Serializable]
public class BaseDialogueArray : CustomPropertyArray<BaseDialogue>
{
}
