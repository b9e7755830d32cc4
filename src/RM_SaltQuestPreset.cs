using UnityEngine;

/// <summary>
/// No members of its own; it exists so the editor has a separate menu entry for this kind of asset.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Quests/RM_Salt")]
public class RM_SaltQuestPreset : BaseSpecialQuestPreset
{
}
