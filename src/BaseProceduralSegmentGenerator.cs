/*
 * Base for procedural segment generators that produce curves into a destination path on each Next
 * call. Integrity records the path's last curve and count after a generator's own push (Snapshot)
 * and later reports (Check) whether the path still matches, letting subclasses spot changes made
 * by other code. Seam fields set the gap and arm ratio for reconnecting, and _startMoment is the x
 * of the first curve. ClonePrototype returns an instantiated copy, so each caller gets its own
 * generator state.
 */
using DALRITRO.Collections;
using System;
using UnityEngine;

public abstract class BaseProceduralSegmentGenerator : BaseSegmentGenerator
{
    protected struct Integrity
    {
        private BezierCurve _lastCurve;
        private int _lastCount;
        private bool _state;


        public bool state { get { return _state; } }


        public void Snapshot(RingBezierPath path)
        {
            var curves = path.curves;

            if (!curves.isEmpty)
            {
                _lastCurve = curves.back;
                _lastCount = curves.count;
            }
            else
            {
                _lastCurve = BezierCurve.empty;
                // -1 means a snapshot of an empty path never matches a later non-empty path.
                _lastCount = -1;
            }

            _state = true;
        }

        public bool Check(RingBezierPath path)
        {
            return Check(path.curves);
        }

        public bool Check(RingBuffer<BezierCurve> curves)
        {
            _state = true;
            // An empty path always passes the check.
            if (!curves.isEmpty)
            {
                var last = curves.back;
                int count = curves.count;

                _state = count == _lastCount && last == _lastCurve;
            }

            return _state;
        }
    }


    [SerializeField] [Range(0.001f, 0.5f)] protected float _seamPointRatio = 0.25f;
    [SerializeField] protected float _seamOffset = 0.75f;
    [SerializeField] protected float _startMoment;

    public event Action onValidate;

    private BaseProceduralSegmentGenerator _prototype;


    public abstract BezierCurve Next(RingBezierPath destination);

    protected virtual void OnValidate()
    {
    }

    public void Clean()
    {
        Unsubscribe();
    }

    private void UpdateFromPrototype()
    {

    }

    private void Subscribe()
    {
    }

    private void Unsubscribe()
    {
    }

    public static BaseProceduralSegmentGenerator ClonePrototype(BaseProceduralSegmentGenerator prototype)
    {
        return Instantiate(prototype);
    }
}
