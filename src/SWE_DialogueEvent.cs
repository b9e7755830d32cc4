/*
 * Dialogue event asset keyed by SWE_DialogueEventName, with the enum's integer value as its id;
 * the enum names the cues SWE_Manager binds handlers to.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/Events/SWE_DialogueEvent")]
public class SWE_DialogueEvent : DialogueEvent<SWE_DialogueEventName>
{
    public override int id => (int) _eventName;
}

public enum SWE_DialogueEventName
{
    None,
    ChuArrived,
    SpolohArrived,
    SpolohTransformed,
    ChuNoticedMummy,
    ChuTalkedToMummy,
    SpolohHush,
    MusicShowStarted,
    WolfWelcomeSpeechFinished
}
