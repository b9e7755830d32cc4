/*
 * Holds an authored curve array and writes it into a path, appended whole or replacing from a
 * point. begin and end read the first curve's start and last curve's end, so they need at least
 * one curve; length is their x span.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/SegmentGenerators/Predefined", fileName = "PredefinedSegmentGenerator")]
public class PredefinedSegmentGenerator : BaseAppliableSegmentGenerator
{
    [SerializeField] protected BezierCurve[] _path = new BezierCurve[0];


    public override float length
    {
        get { return end.x - begin.x; }
    }

    public BezierCurve[] path { get { return _path; } }

    public override Vector2 begin
    {
        get { return _path[0].p0; }
    }

    public virtual Vector2 end
    {
        get { return _path[_path.Length - 1].p2; }
    }

    public override void Apply(RingBezierPath path)
    {
        path.PushBack(_path);
    }

    public override void Apply(RingBezierPath path, Vector2 point)
    {
        path.ReplaceBack(_path, point);
    }

    public static implicit operator bool(PredefinedSegmentGenerator self)
    {
        return null != self;
    }
}
