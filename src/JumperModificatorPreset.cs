/*
 * Tuning asset for a jump: a launch velocity vector, default (0.9, 2.5), and a damping factor for
 * upward velocity, default 0.9.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Modificators/JumperModificatorPreset")]
public class JumperModificatorPreset : ScriptableObject
{
    [Header("Jump")]
    [SerializeField]
    private Vector2 _velocity = new Vector2(0.9f, 2.5f);

    public Vector2 velocity => _velocity;

    [SerializeField]
    private float _upVelocityDamping = 0.9f;

    public float upVelocityDamping => _upVelocityDamping;
}
