using UnityEngine;

/// <summary>
/// Eight dialogue events, numbered zero to seven in declaration order.
/// </summary>
public enum SWE_DialogueEventName
{
    ChuArrived,
    SpolohArrived,
    SpolohTransformed,
    ChuNoticedMummy,
    ChuTalkedToMummy,
    SpolohHush,
    MusicShowStarted,
    WolfWelcomeSpeechFinished,
}
