/*
 * Horn powerup preset; it adds nothing to the base offset setting.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Powerups/HornPowerupPreset", fileName = "HornPowerupPreset")]
public class HornPowerupPreset : BasePowerupPreset
{
}
