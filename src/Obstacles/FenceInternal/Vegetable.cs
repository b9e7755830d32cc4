/*
 * A pooled vegetable that both damages the vehicle and smashes. Its own collider raises the
 * builder's hit callback when a vehicle body enters. The separate vehicle trigger child plays the
 * smash sound and particles, hides the view and disables the damaging collider. OnSpawn re-arms
 * the collider and sets sorting orders, and OnPush shows the view again before hiding the object.
 */
using System;

using DALRITRO.Utilities;

using UnityEngine;
using UnityEngine.Rendering;

namespace Obstacles.FenceInternal
{

public class Vegetable : Poolable<Vegetable>, IVehicleDamager, ISnowfaceExciter
{
    #region Fields
    [SerializeField] protected Collider2D _collider = null;
    [SerializeField] protected VegetableVehicleTrigger _vehicleTrigger = null;
    [SerializeField] protected GameObject _view = null;
    [SerializeField] protected BaseAudioClipPlayer _smashAudio = null;
    [SerializeField] protected ParticleSystem _smashParticles = null;
    [SerializeField] protected SortingGroup _viewGroup = null;
    [SerializeField] protected SortingGroup _smashGroup = null;
    [SerializeField] protected float _area = 0.1f;

    protected Action _onVehicleHit = null;
    protected GameObject _gameObject = null;
    protected Transform _transform = null;
    protected Transform _viewTransform = null;
    #endregion

    #region Properties
    public DamagerType damagerType
    {
        get { return DamagerType.FenceVegetable; }
    }

    Transform IVehicleDamager.transform
    {
        get { return transform; }
    }

    public DamagerGroup damagerGroup
    {
        get { return DamagerGroup.Single; }
    }

    public virtual float area
    {
        get { return _area; }
    }

    public SnowfaceType snowfaceType
    {
        get { return SnowfaceType.Vegetables; }
    }
    #endregion

    #region Methods
    private void Awake()
    {
        // The trigger callback is wired once per object lifetime, not on each spawn.
        _vehicleTrigger.Init(OnHitTrigger);
    }

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _gameObject = gameObject;
        _transform = transform;
        _viewTransform = _view.transform;
    }

    public override void OnPop()
    {
        _gameObject.SetActive(true);
    }
    public override void OnPush()
    {
        _view.SetActive(true);
        _gameObject.SetActive(false);
    }

    public virtual void OnSpawn(Vector2 point, int rootOrder, int localOrder, Action onVehicleHit)
    {
        _transform.position = point;
        // The view sorts above the smash effect by localOrder; with rootOrder 10 and localOrder 2,
        // the view gets 12 and the smash group gets 10.
        _viewGroup.sortingOrder = rootOrder + localOrder;
        _smashGroup.sortingOrder = rootOrder;
        _collider.enabled = true;
        _onVehicleHit = onVehicleHit;
    }

    public void DisableDamager()
    {
        _collider.enabled = false;
    }
    
    private void OnHitTrigger()
    {
        _smashAudio.Play();
        _smashParticles.Play();
        _view.SetActive(false);
        DisableDamager();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("VehicleBody"))    
        {
            // Turning the collider off first reports this vegetable's damage at most once per
            // spawn.
            _collider.enabled = false;
            _onVehicleHit.InvokeSafe();
        }
    }
    #endregion
}

}
