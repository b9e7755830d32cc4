using UnityEngine;

/// <summary>
/// Explicit priorities rising by factors of ten: Pointer 1, Press 10, Auto 100.
/// </summary>
public enum WalkControllerPriority
{
    Pointer = 1,
    Press = 10,
    Auto = 100,
}
