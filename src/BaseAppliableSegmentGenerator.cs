/*
 * Segment source whose curves are written into a path, either appended or replacing from a point;
 * begin defaults to zero.
 */
using UnityEngine;

public abstract class BaseAppliableSegmentGenerator : BaseSegmentGenerator
{
    public abstract void Apply(RingBezierPath path);
    public abstract void Apply(RingBezierPath path, Vector2 point);
    public virtual Vector2 begin { get { return kVector2Zero; } }
    public abstract float length { get; }

    private static readonly Vector2 kVector2Zero = Vector2.zero;
}
