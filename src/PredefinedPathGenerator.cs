/*
 * Path generator that plays an authored curve list instead of generating curves. Init sizes the
 * ring to the asset's curve count and writes the curves in at the origin, so the whole path exists
 * once initialised. Failed samples are retried after GenerateTillInternal, which does nothing
 * here.
 */
using DALRITRO.Collections;
using DALRITRO.Utilities;
using UnityEngine;

public class PredefinedPathGenerator : BasePathGenerator
{
    [SerializeField] private PredefinedSegmentGenerator _segmentGenerator;

    public override bool SampleDeep(ref Vector2 deepPoint, bool world = false)
    {
        bool succ = false;
        succ = base.SampleDeep(ref deepPoint, world);
        if (!succ)
        {
            GenerateTillInternal(deepPoint.x);
            succ = base.SampleDeep(ref deepPoint, false);
        }

        return succ;
    }

    public override bool SampleOnce(ref Vector2 oncePoint)
    {
        bool succ = false;
        succ = base.SampleOnce(ref oncePoint);
        if (!succ)
        {
            GenerateTillInternal(oncePoint.x);
            succ = base.SampleOnce(ref oncePoint);
        }

        return succ;
    }

    protected override void Init(int capacity)
    {
        if (_isInited)
        {
            return;
        }

        var curves = _segmentGenerator.path;
        // An empty or null curve list still yields a ring of capacity 1.
        if (curves.IsNullOrEmpty()) capacity = 1;
        else capacity = curves.Length;

        base.Init(capacity);
        // Goes through the base Apply, which hands the path to the segment's replace-from-point
        // method.
        Apply(_segmentGenerator, Vector2.zero);
    }

    protected override float momentOffset { get { return 4f; } }

    protected override void GenerateTillInternal(float moment)
    {
    }

    protected override void GenerateCurves()
    {
    }
}
