/*
 * A serializable array of dialogue event bindings, kept as its own type.
 */
using System;

[Serializable]
public class BaseDialogEventBindingList : CustomPropertyArray<BaseDialogEventBinding>
{
}
