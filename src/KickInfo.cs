/*
 * Pairs a world position with a kick direction for a single kick.
 */
using UnityEngine;

public struct KickInfo
{
    public Vector3      position;
    public KickDirection    direction;

    public KickInfo(Vector3 position, KickDirection direction)
    {
        this.position   = position;
        this.direction  = direction;
    }
}
