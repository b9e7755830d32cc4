/*
 * Sets up a vehicle headlight for the scene's biome and controls its visibility. Init looks up
 * biome data in the container and, when it is found, applies the particle and light colours and
 * the auto-on flag; otherwise it marks the light unavailable. The state setter shows the object
 * only when the light is both on and available.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class VehicleHeadlightController : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _headlight = default;

    [SerializeField] private ParticleSystem _particles = default;

    [SerializeField] private VehicleHeadlightContainer _container = default;


    private bool _state;

    private bool _isAvailable;


    public bool state
    {
        get => _state;
        set
        {
            _state = value;
            // A light with no biome data stays hidden even when state is set to true, but the
            // requested state is still remembered.
            gameObject.SetActive(_state && _isAvailable);
        }
    }


    public void Init()
    {
        // Stays true only when no data is found; _isAvailable is false in that case, so the object
        // is hidden anyway.
        bool state = true;
        BiomeName biome = BiomeHelper.GetBiomeName(SceneLoadManager.I.currentSceneName);
        VehicleHeadlightContainer.HeadlightData data = default;
        if (_container.TryGet(biome, ref data))
        {
            ParticleSystem.MainModule module = _particles.main;
            module.startColor = data.particlesColor;
            _headlight.color = data.headlightColor;

            state = data.isAutoTurnedOn;

            _isAvailable = true;
        }
        else 
        {
            _isAvailable = false;
        }

        // Goes through the property so the object is shown or hidden right away.
        this.state = state;
    }
}
