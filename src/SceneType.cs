using System;
using UnityEngine;

/// <summary>
/// Bit flags by shift, e.g. Landing|Shop = 3 and Race = 4.
/// </summary>
[Flags]
public enum SceneType
{
    Landing = 1 << 0,
    Shop = 1 << 1,
    Race = 1 << 2,
    Event = 1 << 3,
    Other = 1 << 4,
}
