/*
 * Each frame, eases this object's local position toward its navigator's.
 */
using UnityEngine;

public class Fly : Follower
{
    private void Update()
    {
        Move();
    }
    private void Move()
    {
        Vector2 from = _selfTransform.localPosition;
        Vector2 to = _navigatorTransform.localPosition;
        // speed^dt of the gap remains, so 0.1 leaves 10% after one second at any frame rate.
        float lerpCoef = 1 - Mathf.Pow(_normMoveSpeed, Time.deltaTime);
        _selfTransform.localPosition = Vector2.Lerp(from, to, lerpCoef);
    }
}
