/*
 * Adds a start angle, default -15, and an angular speed range to the base projectile preset.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Modificators/Projectiles/VolcanoProjectilePreset")]
public class VolcanoProjectilePreset : BaseProjectilePreset
{
    [SerializeField]
    private float _startAngle = -15f;
    
    public float startAngle => _startAngle;
    
    [SerializeField]
    private FloatRange _angularSpeedRange = new FloatRange(3.6f, 4.2f);

    /// <summary>
    /// Draws a new random value from the range on every read.
    /// </summary>
    public float angularSpeed => _angularSpeedRange.Random();
}
