/*
 * Bit flags, one per platform, so values combine, e.g. Windows|OSX = 6.
 */
using System;
using UnityEngine;

[Flags]
public enum Platform
{
    Unsupported = 1,
    Windows = 2,
    OSX = 4,
    Linux = 8,
    iOS = 16,
    Android = 32,
    PlayStation = 64,
    Xbox = 128,
    Switch = 256
}
