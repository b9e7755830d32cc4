/*
 * Asset holding tunable ranges for how rock parts are thrown and shaken. Every read of a property
 * draws a new random value from its range, so two reads can differ and a caller that needs one
 * consistent value should read it once. The field initialisers set the defaults for newly created
 * assets. The vibrato is drawn from an integer range with Random(true).
 */
using UnityEngine;

namespace Obstacles.RockInternal
{
  [CreateAssetMenu(menuName = "ScriptableObjects/Race/Obstacles/RockPreset")]
  public class RockPreset : ScriptableObject
  {
    public float partThrowSpeed
    {
      get { return ((FloatRange)_partThrowSpeedRange).Random(); }
    }

    public float partThrowAngle
    {
      get { return ((FloatRange)_partThrowAngleRange).Random(); }
    }

    public float partThrowTorque
    {
      get { return ((FloatRange)_partThrowTorqueRange).Random(); }
    }

    public float partShakeDuration
    {
      get { return ((FloatRange)_partShakeDurationRange).Random(); }
    }

    public float partShakeAmplitude
    {
      get { return ((FloatRange)_partShakeAmplitudeRange).Random(); }
    }

    public int partShakeVibrato
    {
      get { return ((IntRange)_partShakeVibratoRange).Random(true); }
    }

    [SerializeField]
    private FloatRange _partThrowSpeedRange = new FloatRange(0.25f, 0.5f);
    [SerializeField]
    private FloatRange _partThrowAngleRange = new FloatRange(75f, 105f);
    [SerializeField]
    private FloatRange _partThrowTorqueRange = new FloatRange(1f, 2f);
    [SerializeField]
    private FloatRange _partShakeDurationRange = new FloatRange(0.1f, 0.16f);
    [SerializeField]
    private FloatRange _partShakeAmplitudeRange = new FloatRange(0.01f, 0.03f);
    [SerializeField]
    private IntRange _partShakeVibratoRange = new IntRange(4, 7);
  }
}
