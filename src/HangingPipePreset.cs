/*
 * Randomises hanging pipes: a per-axis scale quantised to a step, a height offset chosen above or
 * below, a fixed direction and a hole sprite. The step is kept positive on load and on every
 * Inspector edit, because scale divides by it.
 */
using UnityEngine;
using DALRITRO.Utilities;
using SC.Math;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Environment/Presets/HangingPipePreset",
    fileName = "HangingPipePreset")]
public class HangingPipePreset : ScriptableObject
{
    [SerializeField]
    private Vector2Range _scaleRange = new Vector2Range(new Vector2(1.0f, 1.0f), new Vector2(2.0f, 4.0f));
    [SerializeField]
    private float _scaleStep = 0.1f;
    [SerializeField]
    private FloatRange _aboveOffset = new FloatRange(0.5f, 1.0f);
    [SerializeField]
    private FloatRange _belowOffset = new FloatRange(-0.15f, -0.10f);
    [SerializeField]
    [Range(0, 1)]
    private float _aboveBelowRatio = 0.5f;
    [SerializeField]
    private HangingPipe.Direction _direction;
    [SerializeField]
    private Sprite[] _holeSprites;

    public HangingPipe.Direction direction => _direction;

    /// <summary>
    /// Divides the sampled vector by the step, passes it through MathExt.Round, then multiplies it
    /// back by the step.
    /// </summary>
    public Vector2 scale =>
        MathExt.Round(_scaleRange.Random() / _scaleStep) * _scaleStep;

    /// <summary>
    /// When the roll on _aboveBelowRatio succeeds, the below range is used; otherwise the above
    /// range. The default below range is negative.
    /// </summary>
    public  float heightOffset => _aboveBelowRatio.GetLucky() ? _belowOffset.Random() : _aboveOffset.Random();

    public Sprite holeSprite => _holeSprites.Length == 0 ? null : _holeSprites.Random();

    // References:
    // - https://stackoverflow.com/questions/44678921/scriptable-object-initialization
    // - https://forum.unity.com/threads/calling-monobehaviours-ongui-onenable-or-onvalidate.716296/

    private void OnEnable()
    {
        // Runs the check on load too, so a stored non-positive step is replaced before scale reads
        // it.
        FixValues();
    }

    private void OnValidate()
    {
        FixValues();
    }

    private void FixValues()
    {
        // A zero step would make scale divide by zero, and a negative one would flip the sign;
        // both are reset to 1.
        if (_scaleStep <= 0) _scaleStep = 1f;
    }
}
