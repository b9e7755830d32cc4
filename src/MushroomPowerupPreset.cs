/*
 * Powerup preset that adds a mushroom amount, 50 by default, to the base offset.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Powerups/MushroomPowerupPreset", fileName = "MushroomPowerupPreset")]
public class MushroomPowerupPreset : BasePowerupPreset
{
    public int mushroomAmount
    {
        get { return _mushroomAmount; }
    }

    [SerializeField] private int _mushroomAmount = 50;
}
