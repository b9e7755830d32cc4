/*
 * A skull that plays its appear animation when the Crow pattern completes, which is the last
 * pattern in KCE_Pattern's chain. As an IStuckable it reports its stuck point's world position,
 * but isStuck always returns false and Stuck does nothing.
 */
using UnityEngine;

public class KCE_Skull : MonoBehaviour, Challenges.KCE.IStuckable
{
    private static readonly int kAppearTriggerHash = Animator.StringToHash("IsAppearing");

    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private Transform _stuckPoint;

    public Vector3 stuckPos
    { get { return _stuckPoint.position; } }

    public bool isStuck
    { get { return false; } }

    private void Awake()
    {
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void OnPatternComplete(KCE_Constellations.Constellation constellation)
    {
        // Snake and Whale completions are ignored here.
        if (constellation == KCE_Constellations.Constellation.Crow)
        {
            Appear();
        }
    }

    private void Subscribe()
    {
        KCE_Pattern.onComplete += OnPatternComplete;
    }

    private void Unsubscribe()
    {
        KCE_Pattern.onComplete -= OnPatternComplete;
    }

    private void Appear()
    {
        _animator.SetTrigger(kAppearTriggerHash);
    }

    public void Stuck()
    {
    }
}
