/*
 * Gives a mushroom its shared collect behaviour: it waits for a trigger from a collider tagged
 * "CollectableTaker", then hides itself, plays particles and sound, and adds money through the
 * ItemManager singleton. OnPush turns the script, sprite and collider off. OnPop turns only the
 * script and sprite back on, so each subclass decides when its collider becomes hittable. The x
 * position doubles as the mushroom's moment on the track, which the generator uses when it hides
 * or resamples mushrooms.
 */
using DALRITRO.Utilities;
using UnityEngine;

[DisallowMultipleComponent]
public abstract class BaseMushroomController<T> : PoolRecyclable<T>, IMushroomController
    where T : BaseMushroomController<T>
{
    protected const int kMoneyCost = 1;
    protected static readonly FloatRange kAudioPitch = new FloatRange(0.9f, 1.1f);

    [SerializeField]
    protected Collider2D _collider;

    [SerializeField]
    protected SpriteRenderer _sprite;

    [SerializeField]
    protected AudioSource _smashAudio;

    [SerializeField]
    protected ParticleSystem _particles;

    /// <summary>
    /// Cached in Awake so that later calls do not go back through the component properties.
    /// </summary>
    protected Transform _transform;
    protected GameObject _gameObject;
    private ItemManager _itemManager;

    public abstract void Spawn(Vector2 point);

    public override void OnPop()
    {
        base.OnPop();

        enabled = true;
        _sprite.enabled = true;
    }

    public override void OnPush()
    {
        enabled = false;
        _sprite.enabled = false;
        _collider.enabled = false;
    }

    /// <summary>
    /// The generator compares this x value with its moments and passes it back into surface
    /// sampling when it repositions the mushroom.
    /// </summary>
    public float spawnMoment => _transform.position.x;

    private void Awake()
    {
        _transform = transform;
        _gameObject = gameObject;
    }

    /// <summary>
    /// The ItemManager is looked up in Start, so OnCollect depends on Start having run first.
    /// </summary>
    protected virtual void Start()
    {
        _itemManager = UnityAutoSingleton<ItemManager, UnityAutoSingleton.ImmortalAspect>.I;
    }

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (IsPicker(other))
        {
            OnCollect();
        }
    }

    /// <summary>
    /// Only mushrooms at or beyond fromMoment on x are recycled. For example, with fromMoment 20, a
    /// mushroom at x 19.5 stays and one at x 20 is recycled.
    /// </summary>
    public void Hide(float fromMoment)
    {
        if (_transform.position.x >= fromMoment)
        {
            Recycle();
        }
    }

    /// <summary>
    /// Collecting hides the mushroom but does not recycle it. Turning the collider off stops a
    /// second trigger from paying again while the particles and audio finish.
    /// </summary>
    protected virtual void OnCollect()
    {
        enabled = false;
        _sprite.enabled = false;
        _collider.enabled = false;

        _particles.Play();
        _smashAudio.Play();
        _itemManager.AddMoney(kMoneyCost);
    }

    private static bool IsPicker(Collider2D collider) => collider.CompareTag("CollectableTaker");
}
