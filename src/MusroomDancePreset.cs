using UnityEngine;

/// <summary>
/// Tunes the mushroom dance. jumpDuration and jump call Random() on every read, so two reads can
/// return different values. MushroomDancer therefore reads each one once per spawn. The squash
/// scale is the full-strength target, which the dancer blends towards according to its factor. Both
/// curves default to linear.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Race/Mushrooms/MushroomDancePreset", fileName = "MushroomDancePreset")]
public class MusroomDancePreset : ScriptableObject
{
    [SerializeField]
    private FloatRange _jumpDurationRange = new FloatRange(0.5f, 0.7f);

    [SerializeField]
    private Vector2Range _jumpRange = new Vector2Range(new Vector2(0.16f, 0.16f), new Vector2(0.24f, 0.24f));

    [SerializeField]
    private AnimationCurve _jumpEaseCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    [SerializeField]
    private Vector2 _squashScale = new Vector2(1.2f, 0.8f);

    [SerializeField]
    private AnimationCurve _squashEaseCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    public FloatRange jumpDurationRange => _jumpDurationRange;
    public float jumpDuration => _jumpDurationRange.Random();

    public Vector2Range jumpRange => _jumpRange;
    public Vector2 jump => _jumpRange.Random();

    public AnimationCurve jumpEaseCurve => _jumpEaseCurve;

    public Vector2 squashScale => _squashScale;
    public AnimationCurve squashEaseCurve => _squashEaseCurve;
}
