using UnityEngine;

/// <summary>
/// Dialogue speakers; COUNT equals 23, the number of speakers, and ends the list.
/// </summary>
public enum SpeakerName
{
    Chu,
    Lilbruh,
    Wolf,
    DeerSpirit,
    Owl,
    Crow,
    Deerman,
    Ferret,
    PolarBear,
    Fox,
    StoneHead,
    WitchDoctor,
    Spoloh,
    Mummy,
    Raimond,
    Robot,
    Kele,
    Yeti,
    Yowie,
    TameOwl,
    TameFerret,
    TameFox,
    TameRobot,
    COUNT,
}
