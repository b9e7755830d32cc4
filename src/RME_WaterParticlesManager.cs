/*
 * Switches off the trigger module of every yoke particle system when the static bucketFilled event
 * fires. The handler is added in Awake and removed in OnDestroy, since a static event would
 * otherwise keep calling a destroyed object's handler.
 */
using UnityEngine;
using BitStrap;

public class RME_WaterParticlesManager : MonoBehaviour
{
    #region Serialized fields
    [SerializeField]
    private RME_YokeParticles[] _particles = null;
    #endregion

    #region Unity lifecycle
    private void Awake()
    {
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }
    #endregion

    #region Non-public methods
    private void Subscribe()
    {
        RME_BucketCollisionsCounter.bucketFilled += OnBucketFilled;
    }

    private void Unsubscribe()
    {
        RME_BucketCollisionsCounter.bucketFilled -= OnBucketFilled;
    }
    #endregion

    #region Event subscribers
    private void OnBucketFilled()
    {
        DisableTriggerModules();
    }
    #endregion

    [Button]
    private void DisableTriggerModules()
    {
        for (int i = 0; i < _particles.Length; i++)
        {
            _particles[i].DisableTriggerModule();
        }
    }
}
