/*
 * Merges several surface contact reporters into one ridable-contact signal. It counts contacts
 * with ridable surfaces across all reporters, fires onEnter when the count goes from 0 to 1 and
 * onExit when it returns to 0. It subscribes in the constructor, and Dispose must be called to
 * unsubscribe from every reporter.
 */
using System;
using DALRITRO.Utilities;

public class VehicleRidableSurfaceReporter : IDisposable
{
    public event Action onEnter;

    public event Action onExit;


    private SurfaceContactReporter[] _reporters;

    /// <summary>
    /// For example, two wheels landing raise the count to 2 and fire onEnter once. When one wheel
    /// lifts, the count drops to 1 with no event, and onExit fires only after the second wheel also
    /// lifts.
    /// </summary>
    private int _contactCounter;


    public bool isTouching => _contactCounter > 0;


    /// <summary>
    /// The same array is kept for Dispose, so it must not be changed between construction and
    /// disposal.
    /// </summary>
    public VehicleRidableSurfaceReporter(params SurfaceContactReporter[] reporters)
    {
        _reporters = reporters;

        Subscribe();
    }


    public void Dispose()
    {
        Unsubscribe();
    }


    private void Subscribe()
    {
        foreach (SurfaceContactReporter reporter in _reporters)
        {
            reporter.onEnter += OnEnter;
            reporter.onExit += OnExit;
        }
    }

    private void Unsubscribe()
    {
        foreach (SurfaceContactReporter reporter in _reporters)
        {
            reporter.onEnter -= OnEnter;
            reporter.onExit -= OnExit;
        }
    }


    private void OnEnter(BaseSurface surface)
    {
        bool isRidable = SurfaceHelper.IsRidable(surface);
        if (isRidable)
        {
            _contactCounter++;
            bool isRisingEdge = (_contactCounter == 1);
            if (isRisingEdge)
            {
                onEnter.InvokeSafe();
            }
        }
    }

    /// <summary>
    /// Non-ridable exits are ignored, to match OnEnter, so only ridable contacts are counted.
    /// </summary>
    private void OnExit(BaseSurface surface)
    {
        bool isRidable = SurfaceHelper.IsRidable(surface);
        if (isRidable)
        {
            _contactCounter--;
            bool isFallingEdge = (_contactCounter == 0);
            if (isFallingEdge)
            {
                onExit.InvokeSafe();
            }
        }
    }
}
