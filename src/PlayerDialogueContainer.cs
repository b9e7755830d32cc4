/*
 * Holds Chu and Bro dialogue arrays. After Unity deserializes the asset, the private serialized
 * fields are assigned to public non-serialized fields, which other code reads.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/PlayerDialogueContainer")]
public class PlayerDialogueContainer : ScriptableObject, ISerializationCallbackReceiver
{
    [SerializeField] private BaseDialogueArray _chuDialogues;
    [SerializeField] private BaseDialogueArray _broDialogues;

    /// <summary>
    /// These fields only receive the references set by CopySerializedFields, so they stay null
    /// until deserialization has run.
    /// </summary>
    [System.NonSerialized] public BaseDialogueArray chuDialogues;
    [System.NonSerialized] public BaseDialogueArray broDialogues;

    public void OnAfterDeserialize()
    {
        CopySerializedFields();
    }

    public void OnBeforeSerialize()
    {
        // nothing
    }

    private void CopySerializedFields()
    {
        chuDialogues = _chuDialogues;
        broDialogues = _broDialogues;
    }
}
