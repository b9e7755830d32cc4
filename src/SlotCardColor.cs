using UnityEngine;


/// <summary>
/// Five card colors; COUNT equals five and NONE six, past every color.
/// </summary>
public enum SlotCardColor
{
    Brown,
    Cyan,
    Green,
    Magenta,
    Red,
    COUNT,
    NONE
}
