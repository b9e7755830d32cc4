using UnityEngine;

/// <summary>
/// Five musicians, then None, which takes value five after Raimond.
/// </summary>
public enum SWE_Musician
{
    Wolf,
    Deerman,
    Polar,
    WitchDoctor,
    Raimond,
    None,
}
