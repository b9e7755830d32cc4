/*
 * Holds randomisation settings for front environment items: size, uniform and non-uniform scale,
 * tilt and horizontal flip chance. Each ranged property samples anew on every read, so callers
 * should read once and keep the value.
 */
using UnityEngine;
using DALRITRO.Utilities;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/FrontItemPreset",
    fileName = "New_FrontItemPreset")]
public class BaseFrontEnvironmentItemPreset : ScriptableObject
{
    [SerializeField]
    protected bool _hasSize = true;
    [Range(0, 1)]
    [SerializeField]
    protected float _flipXProbability = 0.5f;
    [SerializeField]
    protected Vector2Range _size = new Vector2Range(Vector2.one, Vector2.one);
    [SerializeField]
    protected FloatRange _uniformScale = new FloatRange(1, 1);
    [SerializeField]
    protected Vector2Range _nonUniformScale = new Vector2Range(Vector2.one, Vector2.one);
    [SerializeField]
    protected FloatRange _angle = new FloatRange(0, 0);

    /// <summary>
    /// Tells callers whether the sampled size applies to this item at all.
    /// </summary>
    public bool hasSize => _hasSize;
    public float flipXProbability => _flipXProbability;
    public Vector2 size => _size.Random();
    public float uniformScale => _uniformScale.Random();
    public Vector2 nonUniformScale => _nonUniformScale.Random();
    public float angle => _angle.Random();
    /// <summary>
    /// Samples the angle range again, so it won't match an earlier read of angle; read angle once
    /// and build the rotation from it if both are needed.
    /// </summary>
    public Quaternion rotation => Quaternion.Euler(0, 0, _angle.Random());
}
