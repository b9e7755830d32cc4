/*
 * Moves an object without end between random points from a set. Each tween's completion starts the
 * next leg, and a set swapped in by Init is used from the next leg on.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class GFRE_FireFlyNavigator : MonoBehaviour
{
    private Vector3 _lastPosition;
    private Vector3[] _positions;

    public float moveSpeed { get; set; }

    public void Init(Vector3[] positions)
    {
        _positions = positions;
    }

    public void Move()
    {
        Vector3 positionToGo = RandomExcept();
        // Speed stays constant because the duration is the distance divided by moveSpeed.
        float duration = Vector3.Distance(positionToGo, _lastPosition) / moveSpeed;
        _lastPosition = positionToGo;
        transform.
            DOMove(positionToGo, duration).
            OnComplete(Move).
            SetRecyclable();
    }

    private Vector3 RandomExcept()
    {
        int randomId = Random.Range(0, _positions.Length);
        // If the last point is picked again, the next index is used, wrapping around. With a
        // single point, that point is returned again.
        if(_positions[randomId] == _lastPosition)
        {
            randomId = (randomId + 1) % _positions.Length;
        }

        return _positions[randomId];
    }
}
