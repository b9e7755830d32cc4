/*
 * Eye particles on a cave object that switch, once, to a bat burst with sound when a collider
 * tagged VehicleBody enters the trigger; at that moment the eyes stop. Init scales both particle
 * systems by a size. OnEnable mirrors the object to match its parent and arms the trigger only
 * when the preset has bats.
 */
using DALRITRO.Utilities;
using DALRITRO.Utilities.Attributes;
using UnityEngine;

#pragma warning disable 649

public class CaveEyes : MonoBehaviour
{
    /// <summary>
    /// Shown only when the caller asks for it and the preset allows it.
    /// </summary>
    public bool isActive { set { _gameObject.SetActive(value && _preset.isActive); } }

    [SerializeField] private ParticleSystem _eyes;
    [SerializeField] private ParticleSystem _bats;
    [SerializeField] private BaseAudioClipPlayer _batsAudio;
    [SerializeField] private CaveEyesPreset _preset;

    private GameObject _gameObject;
    private Transform _transform;
    private Transform _parent;
    private Collider2D _trigger;

    private void Awake()
    {
        _gameObject = gameObject;
        _transform = transform;
        _parent = _transform.parent;
        _trigger = GetComponent<Collider2D>();
    }

    private void OnEnable()
    {
        // Mathf.Sign gives -1 for a mirrored parent and 1 otherwise, including a zero scale.
        float scaleX = Mathf.Sign(_parent.lossyScale.x);
        TransformUtility.RescaleLocalX(_transform, scaleX);
        _trigger.enabled = _preset.hasBats;
    }

    private void OnDisable()
    {
        _bats.Stop();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("VehicleBody"))
        {
            // Disabled first so the bats fire at most once until OnEnable arms the trigger again.
            _trigger.enabled = false;

            _batsAudio.Play();
            _bats.Play();
            _eyes.Stop();
        }
    }

    public void Init(float size)
    {
        ScaleParticles(_eyes, size);
        ScaleParticles(_bats, size);
    }

    private static void ScaleParticles(ParticleSystem particles, float size)
    {
        // Module structs write straight through to the particle system, so the radius change needs
        // no assignment back.
        var shapeModule = particles.shape;
        shapeModule.radius *= size;

        var emissionModule = particles.emission;

        var rate = emissionModule.rateOverTime;
        // MinMaxCurve is a struct, so the scaled copy is written back below; size 2 turns a rate
        // of 10 into 20.
        rate.constant *= size;
        emissionModule.rateOverTime = rate;
    }
}
