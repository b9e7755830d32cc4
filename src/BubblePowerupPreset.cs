using UnityEngine;

/// <summary>
/// Bubble powerup preset; adds nothing beyond the base offset.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Race/Powerups/BubblePowerupPreset", fileName = "BubblePowerupPreset")]
public class BubblePowerupPreset : BasePowerupPreset
{
}
