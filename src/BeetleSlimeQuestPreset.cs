/*
 * Preset for the beetle slime obstacle, with move speed, left versus right direction ratio, jump
 * duration, height and curve, and a squash vertical-velocity threshold; CopySerialized copies all
 * of them into public runtime fields.
 */
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Obstacles/BeetleSlimeQuestPreset", fileName = "BeetleSlimeQuestPreset")]
public class BeetleSlimeQuestPreset : BasePreset
{
    [Header("Move")]
    [SerializeField] private float _moveSpeed;
    [SerializeField][NormalizedRange] private float _leftVsRightMoveDirRatio = 0.5f;
    [Header("Jump")]
    [SerializeField] private float _jumpDuration = 1f;
    [SerializeField] private float _jumpHeight = 0.5f;
    /// <summary>
    /// The default curve rises linearly from (0, 0) to (1, 1).
    /// </summary>
    [SerializeField] private AnimationCurve _jumpCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    [Header("Squash")]
    [SerializeField] private float _squashVerticalVelTreshold;

    [System.NonSerialized] public float moveSpeed;
    [System.NonSerialized] public float jumpDuration;
    [System.NonSerialized] public float jumpHeight;
    [System.NonSerialized] public AnimationCurve jumpCurve;
    [System.NonSerialized] public float leftVsRightMoveDirRatio;
    [System.NonSerialized] public float squashVerticalVelTreshold;

    protected override bool CopySerialized()
    {
        moveSpeed = _moveSpeed;
        jumpDuration = _jumpDuration;
        jumpHeight = _jumpHeight;
        // Unlike the float fields, the curve goes through Clone() rather than sharing the
        // serialized reference.
        jumpCurve = _jumpCurve.Clone();
        leftVsRightMoveDirRatio = _leftVsRightMoveDirRatio;
        squashVerticalVelTreshold = _squashVerticalVelTreshold;
        return true;
    }
}
