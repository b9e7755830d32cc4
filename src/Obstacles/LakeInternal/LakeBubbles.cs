/*
 * Scales a particle emitter to cover a lake of a given length along x. Awake treats the max
 * particle count and emission rate configured on the particle system as the values for one unit of
 * length. Reinit multiplies both by the length, stretches the emission shape to that width and
 * centres it at half the length. Enabling and disabling the component switches emission and
 * rendering on and off together.
 */
using UnityEngine;

namespace Obstacles.LakeInternal
{
  public class LakeBubbles : MonoBehaviour
  {
    private ParticleSystem _particles;
    private ParticleSystem.MainModule _main;
    private ParticleSystem.ShapeModule _shape;
    private ParticleSystem.EmissionModule _emission;
    private ParticleSystemRenderer _renderer;

    private int _unitMaxParticles;
    private float _unitRateOverTime;

    private void Awake()
    {
      _particles = GetComponent<ParticleSystem>();
      _main = _particles.main;
      _shape = _particles.shape;
      _emission = _particles.emission;
      _renderer = _particles.GetComponent<ParticleSystemRenderer>();

      // Reinit always scales from these captured values, so calling it repeatedly does not
      // compound the scaling.
      _unitMaxParticles = _main.maxParticles;
      _unitRateOverTime = _emission.rateOverTimeMultiplier;
    }

    private void OnEnable()
    {
      _emission.enabled = true;
      _renderer.enabled = true;
    }

    private void OnDisable()
    {
      _emission.enabled = false;
      _renderer.enabled = false;
    }

    public void Reinit(float length)
    {
      // Rounding up keeps whole slots for fractional lengths: 10 per unit at length 2.55 gives
      // 25.5, which becomes 26.
      _main.maxParticles = Mathf.CeilToInt(_unitMaxParticles * length);
      _emission.rateOverTimeMultiplier = _unitRateOverTime * length;

      Vector3 scale = _shape.scale;
      scale.x = length;
      _shape.scale = scale;

      // Centring the shape at half the length makes it span local x from 0 to length.
      Vector3 position = _shape.position;
      position.x = length * 0.5f;
      _shape.position = position;
    }
  }
}
