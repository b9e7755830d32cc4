/*
 * Powerup preset adding how long rain lasts, 10 seconds by default, to the base offset.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Powerups/RainyPowerupPreset", fileName = "RainyPowerupPreset")]
public class RainyPowerupPreset : BasePowerupPreset
{
    public float duration
    {
        get { return _duration; }
    }

    [SerializeField] private float _duration = 10f;
}
