using System;
using UnityEngine;

/// <summary>
/// Flag values start at one, so None is 1 and Steam 2.
/// </summary>
[Flags]
public enum VendorName
{
    None = 1,
    Steam = 2,
}
