/*
 * Passes the enter and exit of any collider on this trigger to the bucket as the stuck flag for
 * the configured side; the flag follows the latest event and does not count overlapping colliders.
 */
using UnityEngine;

public class RME_BucketStuckTrigger : MonoBehaviour
{
    public enum Direction
    {
        Left,
        Right
    }

    [SerializeField] private RME_Bucket _bucket;
    [SerializeField] private Direction _direction;

    private void OnTriggerEnter2D(Collider2D a) => Stuck();
    private void OnTriggerExit2D(Collider2D a) => Unstuck();

    private void Stuck()
    {
        _bucket.UpdateStuckState(_direction, true);
    }

    private void Unstuck()
    {
        _bucket.UpdateStuckState(_direction, false);
    }
}
