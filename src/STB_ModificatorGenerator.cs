/*
 * Adds a stormshield to the usual modificator generator. Its chance rises by a step each time it
 * is not picked and drops to the range minimum when it is. When the shield is unique, a counter
 * raised on generation and lowered on use or refusal lets only one be out at a time.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class STB_ModificatorGenerator : UsualModificatorGenerator
{
    [SerializeField] private FloatRange    _stormshieldProbabilityRange = new FloatRange(0f, 0.5f);
    [SerializeField] private float         _stormshieldProbabilityStep  = 0.1f;
    [SerializeField] private bool          _isStormshieldUnique         = true;

    private float _stormshieldProbability = 0;
    private int   _stormshieldCount       = 0;

    public override void Init()
    {
        base.Init();
        // The chance starts at the range maximum, so the first roll is the most likely to give a
        // shield.
        _stormshieldProbability = _stormshieldProbabilityRange.max;
    }

    /// <summary>
    /// Generation is allowed whenever a shield may be handed out, even if the base generator has
    /// nothing to offer.
    /// </summary>
    public override bool canGenerate
       => _stormshieldCount <= 0 || !_isStormshieldUnique || base.canGenerate;

    public override void Refuse(ModificatorName name)
    {
        switch (name) {
            case ModificatorName.Stormshield:
                // A refused shield lowers the count, which frees the unique slot again.
                _stormshieldCount--;
                break;
            default:
                base.Refuse(name);
                break;
        }
    }

    protected override void UseInternal(ModificatorName name)
    {
        switch (name) {
            case ModificatorName.Stormshield:
                _stormshieldCount--;
                break;
            default:
                base.UseInternal(name);
                break;
        }
    }

    protected override ModificatorName GenerateInternal()
    {
        bool lucky = _stormshieldProbability.GetLucky();
        bool shieldAllowed = (_stormshieldCount <= 0 || !_isStormshieldUnique);

        // A shield is given when the roll succeeds or the base has nothing, but only if a shield
        // is allowed. With range 0–0.5 and step 0.1, the chance falls to 0 after a shield, then
        // goes 0.1, 0.2 and so on on each miss, capped at 0.5.
        if ((lucky || !base.canGenerate) && shieldAllowed) {
            _stormshieldCount++;
            _stormshieldProbability = _stormshieldProbabilityRange.min;
            return ModificatorName.Stormshield;
        }

        _stormshieldProbability += _stormshieldProbabilityStep;
        _stormshieldProbability = _stormshieldProbabilityRange.Clamp(_stormshieldProbability);

        return base.GenerateInternal();
    }
}
