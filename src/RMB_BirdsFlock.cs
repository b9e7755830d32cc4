/*
 * Starts the flock's flight: FlyAway fires the cached Animator's fly trigger and sends every bird
 * found at Awake off at its own random speed, with one shared angle smoothing value.
 */
using UnityEngine;

public class RMB_BirdsFlock : MonoBehaviour
{
    [SerializeField]
    private FloatRange _speedRange = new FloatRange(0.9f, 1.2f);

    [SerializeField]
    private float _angleSmooth = 0.75f;

    private Animator _animator;

    private RMB_Bird[] _birds;

    private static readonly int kFlyTriggerHash = Animator.StringToHash("Fly");

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        // This array is a snapshot, so birds added as children after Awake are not sent off by
        // FlyAway.
        _birds = GetComponentsInChildren<RMB_Bird>();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void FlyAway()
    {
        _animator.SetTrigger(kFlyTriggerHash);

        for (int i = 0, count = _birds.Length; i < count; i++)
        {
            _birds[i].FlyAway(RangeExt.Random(_speedRange), _angleSmooth);
        }
    }
}
