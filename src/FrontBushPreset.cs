/*
 * Holds front bush settings: overlap, placement of the ball and secondary parts, their chances,
 * sprite pools, and a sorting order counter. The counter steps through a repeating cycle. It lives
 * on the asset, so bushes that share one asset also share the cycle.
 */
using UnityEngine;
using DALRITRO.Utilities;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/FrontBushPreset",
    fileName = "FrontBushPreset")]
public class FrontBushPreset : ScriptableObject
{
    [SerializeField]
    protected FloatRange _overlapFactor = new FloatRange(0.64f, 1f);
    [SerializeField]
    protected FloatRange _ballPositionXRange = new FloatRange(-0.125f, 0.125f);
    [SerializeField]
    protected Vector2Range _secondaryPositionRange = new Vector2Range(new Vector2(-0.16f, -0.42f), new Vector2(0.16f, -0.12f));
    [SerializeField] [Range(0, 1)]
    protected float _ballProbability = 0.64f;
    [SerializeField] [Range(0, 1)]
    protected float _secondaryProbability = 0.64f;
    /// <summary>
    /// No initializer here, unlike the other sprite arrays; the guards in ballSprite and bushSprite
    /// read Length.
    /// </summary>
    [SerializeField]
    protected Sprite[] _ballSprites;
    [SerializeField]
    protected Sprite[] _bushSprites;
    [SerializeField]
    protected int _maxLocalSortingOrder = 31;
    [SerializeField]
    protected int _localSortingOrderStep = 5;

    /// <summary>
    /// Not serialized, so the cycle restarts at 0 whenever the asset is loaded.
    /// </summary>
    protected int _localSortingOrder = 0;

    /// <summary>
    /// Clamps the cycle length to zero or more, keeping the modulo divisor non-negative.
    /// </summary>
    protected virtual void OnValidate()
    {
        _maxLocalSortingOrder = Mathf.Max(_maxLocalSortingOrder,0);
    }

    /// <summary>
    /// Returns the current value, then adds the step and wraps. With step 5 and max 31, reads give
    /// 0,5,10,15,20,25,30, then 4 (35 mod 31), 9, and so on, so the values spread out instead of
    /// repeating at once. With max 0, the result stays 0.
    /// </summary>
    public int localSortingOrder
    {
        get
        {
            int v = _localSortingOrder;

            if (_maxLocalSortingOrder > 0)
            {
                _localSortingOrder = (_localSortingOrder + _localSortingOrderStep) % _maxLocalSortingOrder;
            }

            return v;
        }
    } 
    public float overlapFactor => _overlapFactor.Random();
    public float ballPositionX => _ballPositionXRange.Random();
    /// <summary>
    /// Exposes the range itself so callers can use its bounds, not just a sample.
    /// </summary>
    public FloatRange ballPositionXRange => _ballPositionXRange;
    public Vector2 secondaryPosition => _secondaryPositionRange.Random();
    public float ballProbability => _ballProbability;
    public float secondaryProbability => _secondaryProbability;

    /// <summary>
    /// Null when the pool is empty.
    /// </summary>
    public Sprite ballSprite => _ballSprites.Length == 0 ? null : _ballSprites.Random();
    public Sprite bushSprite => _bushSprites.Length == 0 ? null : _bushSprites.Random();
}
