using UnityEngine;

/// <summary>
/// Holds the scale that a squashing rain mushroom flattens to while hidden, (0.5, 0) by default,
/// and the eases used when it scales back up on appearing or down on disappearing.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Race/Mushrooms/MusroomSquashPreset", fileName = "MusroomSquashPreset")]
public class MusroomSquashPreset : ScriptableObject
{
    [SerializeField]
    private Vector2 _squashedScale = new Vector2(0.5f, 0.0f);

    [SerializeField]
    private EaseCurve _squashAppearEase = EaseCurve.Default;

    [SerializeField]
    private EaseCurve _squashDisappearEase = EaseCurve.Default;

    public Vector2 squashedScale => _squashedScale;

    public EaseCurve squashAppearEase => _squashAppearEase;

    public EaseCurve squashDisappearEase => _squashDisappearEase;
}
