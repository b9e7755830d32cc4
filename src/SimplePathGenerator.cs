/*
 * Path generator that extends its path with a clone of a procedural segment generator. Init
 * creates the path and then clones the prototype, so the generator exists before any curve is
 * requested. GenerateTillInternal asks the generator for curves until the world x of the path's
 * end reaches the moment, and the sampling overrides retry once after generating up to the sampled
 * x.
 */
using DALRITRO.Collections;
using UnityEngine;

public class SimplePathGenerator : BasePathGenerator
{
    [SerializeField] private BaseProceduralSegmentGenerator _proceduralGeneratorPrototype;


    private BaseProceduralSegmentGenerator _proceduralGenerator;

    private void OnDestroy()
    {
        if (_proceduralGenerator) _proceduralGenerator.Clean();
    }

    public void LoadGenerator(BaseProceduralSegmentGenerator prototype)
    {
        // The previous clone is cleaned before being replaced.
        if (_proceduralGenerator)
        {
            _proceduralGenerator.Clean();
        }
        _proceduralGenerator = BaseProceduralSegmentGenerator.ClonePrototype(prototype);
    }

    public override bool SampleDeep(ref Vector2 deepPoint, bool world = false)
    {
        bool succ = false;
        succ = base.SampleDeep(ref deepPoint, world);
        if (!succ)
        {
            GenerateTillInternal(deepPoint.x);
            succ = base.SampleDeep(ref deepPoint, world);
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

    public override bool GetNextEndPoint(ref Vector2 deepPoint, bool world = false)
    {
        bool succ = false;
        succ = base.GetNextEndPoint(ref deepPoint, world);
        if (!succ)
        {
            GenerateTillInternal(deepPoint.x);
            succ = base.GetNextEndPoint(ref deepPoint, world);
        }

        return succ;
    }

    protected override float momentOffset { get { return 4f; } }

    protected override void Init(int capacity)
    {
        if (_isInited)
        {
            return;
        }

        base.Init(capacity);
        LoadGenerator();
    }

    protected override void GenerateTillInternal(float moment)
    {
        BezierCurve cur = BezierCurve.empty;

        var curves = _path.curves;

        if (!curves.isEmpty)
        {
            cur = curves.back;
        }

        bool succ = false;

        // Each Next call must push a curve ending further right, or this loop never ends.
        while (!succ)
        {
            float step = cur.p2.x;
            if (_target)
            {
                step += _target.position.x;
            }

            succ = step >= moment;
            if (!succ)
            {
                GenerateCurves();
                // Next may push seam bridges as well, so the newest curve is read from the back.
                cur = curves.back;
            }
        }
    }

    protected override void GenerateCurves()
    {
        _proceduralGenerator.Next(_path);
    }

    /// <summary>
    /// BitStrap shows this as an inspector button that works only at runtime, reloading the clone
    /// from the prototype.
    /// </summary>
    [BitStrap.Button(BitStrap.ExecutionMode.Runtime)]
    private void LoadGenerator()
    {
        LoadGenerator(_proceduralGeneratorPrototype);
    }
}
