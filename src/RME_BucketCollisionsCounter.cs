/*
 * Adds up particle trigger counts reported through ParticleTrigger and raises the static
 * bucketFilled event when they reach the threshold within one burst. FixedUpdate clears the count
 * once no report has arrived for longer than _collTimeTreshold seconds, so a slow trickle never
 * fills the bucket.
 */
using UnityEngine;
using System;
using UnityEngine.Serialization;
using DALRITRO.Utilities;

public class RME_BucketCollisionsCounter : MonoBehaviour
{
    public static event Action bucketFilled;

    [SerializeField] [FormerlySerializedAs("_treshold")] private int _threshold = 50;
    [SerializeField] private float _collTimeTreshold = 0.1f;

    private int _triggers;
    private float _collTime;
    private float _delayTime;
    private bool _updateDelayTime;

    public void ParticleTrigger(int triggersCount)
    {
        _triggers += triggersCount;
        _collTime = Time.fixedTime;
        _updateDelayTime = true;

        // Example with the default 50: reports of 20, 20 and 20 less than 0.1 s apart reach 60 and
        // raise the event, which is raised again on every later report until the count resets.
        if (_triggers >= _threshold)
        {
            DelegateUtility.InvokeSafe(bucketFilled);
        }
    }

    private void FixedUpdate()
    {
        if (_updateDelayTime)
        {
            _delayTime = Time.fixedTime - _collTime;

            if (_delayTime > _collTimeTreshold)
            {
                ResetTriggersCounter();
                _updateDelayTime = false;
            }
        }
    }

    private void ResetTriggersCounter()
    {
        _triggers = 0;
    }
}
