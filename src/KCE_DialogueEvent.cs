/*
 * Dialogue event asset whose id is its KCE_DialogueEventName cast to an int.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/Events/KCE_DialogueEvent")]
public class KCE_DialogueEvent : DialogueEvent<KCE_DialogueEventName>
{

    // - PROPERTIES - - - - - - - - - - - -

    public override int id => (int)_eventName;
}
