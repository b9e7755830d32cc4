/*
 * Scene marker that offers its x position as a preferred powerup spot. Init must run before
 * Trigger. Trigger registers the hint, and with probability _periodBreakProbability also asks the
 * generator to move the next spawn to its x. Recycle unregisters it.
 */
using UnityEngine;
using DALRITRO.Utilities;

public class PowerupHint : MonoBehaviour
{
    [SerializeField]
    private FloatRangeReference _range = (FloatRangeReference) new FloatRange(-2.5f, 2.5f);
    [SerializeField, NormalizedRange]
    private float _periodBreakProbability = 0f;

    private BasePowerupGenerator _generator;

    private Transform _transform;

    public void Init()
    {
        _transform = transform;
        _generator = BaseRaceManager.I.worldBuilder.powerupGenerator;
    }

    public void Trigger()
    {
        if (!isActiveAndEnabled)
            return;

        if (RandomUtility.GetLucky(_periodBreakProbability))
        {
            float moment = _transform.position.x;
            _generator.RegisterHint(this, moment);
        }
        else
        {
            _generator.RegisterHint(this);
        }
    }

    public void Recycle()
    {
        _generator.UnregisterHint(this);
    }

    /// <summary>
    /// With a range of ±2.5, a hint at x 12 and a moment of 10, the distance 2 is inside the range,
    /// so the moment becomes 12 and the result is true.
    /// </summary>
    public bool IsGood(ref float moment)
    {
        float offset = _transform.position.x;
        float distance = offset - moment;
        if (_range.value.Contains(distance))
        {
            moment = offset;
            return true;
        }
        return false;
    }
}
