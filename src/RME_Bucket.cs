/*
 * Reacts to the static bucketFilled event. Once filled, the bucket turns on its blocking collider,
 * takes the full mass and starts its particle systems, and only from then on do entries into and
 * exits from the water trigger play dive and pull sounds. RME_BucketStuckTrigger writes the stuck
 * flag for each side, and the yoke reads those flags to refuse movement. Any impact that is fast
 * enough plays a hit sound unless the bucket is underwater.
 */
using UnityEngine;
using DALRITRO.Utilities;

public class RME_Bucket : MonoBehaviour
{
    /// <summary>
    /// Mass given to the rigidbody once the bucket is filled; the empty mass is whatever the
    /// rigidbody has in the scene.
    /// </summary>
    private const float kFullBucketMass = 5f;
    /// <summary>
    /// Compared with the squared relative velocity, so an impact needs a speed above about 0.224
    /// (0.224² ≈ 0.05) to make a hit sound.
    /// </summary>
    private const float kCollVelSoundThreshold = 0.05f;

    public bool isStuckLeft { get; private set; }
    public bool isStuckRight { get; private set; }

    [Header("References")]
    [SerializeField] private Rigidbody2D _rigidbody;
    [SerializeField] private Collider2D _blockCollider;
    [SerializeField] private Collider2D _waterCollider;
    [SerializeField] private ParticleSystem[] _particleSystems;

    [Header("Audio")]
    [SerializeField] private AudioSource _audioSource;
    [SerializeField] private AudioClip[] _diveClips;
    [SerializeField] private AudioClip[] _pullClips;
    [SerializeField] private AudioClip[] _hitClips;

    private bool _isUnderwater;
    private bool _isFull;

    /// <summary>
    /// The event is static, so every bucket instance reacts to any counter that raises it.
    /// Subscribing here and removing in OnDestroy keeps the event from calling a destroyed bucket.
    /// </summary>
    private void Awake()
    {
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        RME_BucketCollisionsCounter.bucketFilled += OnBucketFilled;
    }

    private void Unsubscribe()
    {
        RME_BucketCollisionsCounter.bucketFilled -= OnBucketFilled;
    }

    /// <summary>
    /// Can run more than once, because the counter raises the event on each report at or above its
    /// threshold; each run sets the same values and restarts the particle systems.
    /// </summary>
    private void OnBucketFilled()
    {
        _isFull = true;

        EnableBlockCollider();
        AdjustBucketMass();
        EnableParticles();
    }

    private void AdjustBucketMass()
    {
        _rigidbody.mass = kFullBucketMass;
    }

    private void EnableBlockCollider()
    {
        _blockCollider.enabled = true;
    }

    private void EnableParticles()
    {
        for (int i = 0; i < _particleSystems.Length; i++)
        {
            _particleSystems[i].Play();
        }
    }

    public void UpdateStuckState(RME_BucketStuckTrigger.Direction dir, bool isStuck)
    {
        switch (dir)
        {
            case RME_BucketStuckTrigger.Direction.Left:
                isStuckLeft = isStuck;
                break;

            case RME_BucketStuckTrigger.Direction.Right:
                isStuckRight = isStuck;
                break;
        }
    }

    /// <summary>
    /// Water crossings of an empty bucket are ignored, so _isUnderwater stays false and hit sounds
    /// keep playing until the bucket is filled.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (_isFull && other == _waterCollider)
        {
            _isUnderwater = true;
            PlayBucketDiveSound();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (_isFull && other == _waterCollider)
        {
            _isUnderwater = false;
            PlayBucketPullSound();
        }
    }

    private void PlayBucketDiveSound()
    {
        AudioSourceUtility.PlayRandom(_audioSource, _diveClips);
    }

    private void PlayBucketPullSound()
    {
        AudioSourceUtility.PlayRandom(_audioSource, _pullClips);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Impacts underwater stay silent, and this flag can only be set while the bucket is full.
        if (_isUnderwater)
        {
            return;
        }

        if (collision.relativeVelocity.sqrMagnitude > kCollVelSoundThreshold)
        {
            AudioSourceUtility.PlayRandom(_audioSource, _hitClips);
        }
    }
}
