/*
 * Laser that also drives a set of movement tips. Init enables every tip object. Enabling the laser
 * switches inactive tips to active. Disabling it, through the DisableInternal hook, switches
 * active tips to passive. Completing the Crow pattern also makes the tips passive. The laser
 * subscribes to pattern completion in its own Awake.
 */
using UnityEngine;

public class KCE_MainLaser : KCE_Laser
{
    // - FIELDS - - - - - - - - - - - - - -
    
    // Serialized

    [SerializeField] protected SingleSpriteRendererTip[] _moveTips = null;


    // - UNITY METHODS - - - - - - - - - - - - -

    private void Awake()
    {
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }


    // - METHODS - - - - - - - - - - - - - - - - -

    // Init

    public override void Init(LayerMask raycastMask)
    {
        base.Init(raycastMask);

        // The tips are enabled once at Init; after that only their active or passive state
        // changes.
        for (var i = 0; i < _moveTips.Length; i++)
        {
            _moveTips[i].Enable(true);
        }
    }

    // Subscribe/Unsubscribe
    private void Subscribe()
    {
        KCE_Pattern.onComplete += OnPatternComplete;
    }

    private void Unsubscribe()
    {
        KCE_Pattern.onComplete -= OnPatternComplete;
    }

    // Enabling

    public override void Enable()
    {
        base.Enable();

        SetMoveTipsActive();
    }

    protected override void DisableInternal()
    {
        // The base hook is empty but is still called, so the hook chain stays intact.
        base.DisableInternal();

        SetMoveTipsPassive();
    }

    // Tips
    private void SetMoveTipsActive()
    {
        for (var i = 0; i < _moveTips.Length; i++)
        {
            var tip = _moveTips[i];

            // Each tip's state is checked first, so only tips not already active are switched.
            if(!tip.isActive)
            {
                tip.SetActive();
            }
        }
    }

    private void SetMoveTipsPassive()
    {
        for (var i = 0; i < _moveTips.Length; i++)
        {
            var tip = _moveTips[i];

            if (tip.isActive)
            {
                tip.SetPassive();
            }
        }
    }


    // Events
    // - Pattern - -
    // Listeners
    private void OnPatternComplete(KCE_Constellations.Constellation constellation)
    {
        if (constellation == KCE_Constellations.Constellation.Crow)
        {
            // After the Crow pattern, the tips are made passive even though the laser stays
            // enabled.
            SetMoveTipsPassive();
        }
    }
}
