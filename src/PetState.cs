/*
 * Pet selection states: Locked, Deselected and Selected, valued zero to two.
 */
using UnityEngine;

public enum PetState
{
    Locked,
    Deselected,
    Selected,
}
