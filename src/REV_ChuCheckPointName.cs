using UnityEngine;
using BitStrap;

/// <summary>
/// Four checkpoint names, prefixed like the SWE, DDE and KCE step locations.
/// </summary>
public enum REV_ChuCheckPointName
{
    SWE_MusicScene,
    DDE_Books,
    DDE_MummyDialogue,
    KCE_Arrive,
}
