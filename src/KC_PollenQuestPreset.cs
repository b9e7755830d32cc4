/*
 * Adds a create-menu asset type that behaves exactly like its base preset.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Quests/KC_Pollen")]
public class KC_PollenQuestPreset : BaseSpecialQuestPreset
{
}
