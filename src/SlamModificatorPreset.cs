/*
 * Extends the jumper preset with a downward velocity, default (0, -1.5), shown under its own
 * inspector header.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Modificators/SlamModificatorPreset")]
public class SlamModificatorPreset : JumperModificatorPreset
{
    [Header("Slam")]
    [SerializeField]
    private Vector2 _downVelocity = new Vector2(0f, -1.5f);

    public Vector2 downVelocity => _downVelocity;
}
