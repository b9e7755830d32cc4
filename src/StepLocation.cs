using UnityEngine;

/// <summary>
/// Twenty-one step locations ordered from Intro, zero, to Outro, twenty.
/// </summary>
public enum StepLocation
{
    Intro,
    NFL,
    NFR,
    WFL,
    WFR,
    WFE,
    GFE,
    STE_Maze,
    STE,
    RML,
    RMR,
    RME,
    KCL,
    KCR,
    KCE,
    DDL,
    DDR,
    DDE,
    SWL,
    SWE,
    Outro,
}
