/*
 * Passes wheel and input events on to every laser. On Awake it subscribes and initializes each
 * laser with the shared crystal raycast mask. Stuck input asks each laser to lock onto its
 * crystal. A wheel turn-off disables and unsticks every laser. A wheel color change recolors every
 * laser and drops any crystal a free laser was touching.
 */
using UnityEngine;

public class KCE_LasersManager : MonoBehaviour
{
    // - FIELDS - - - - - - - - - - - - - -

    // Serialized

    [SerializeField] private KCE_Laser[] _lasers = null;
    [SerializeField, Tooltip("Raycast mask for crystals layers")]
    private LayerMask _raycastMask;

    // Private

    private KCE_Laser _activeLaser = null;


    // - UNITY METHODS - - - - - - - - - - - - -

    private void Awake()
    {
        Subscribe();

        // Each laser is initialized here rather than in its own Awake, so it receives the shared
        // mask.
        for (var i = 0; i < _lasers.Length; i++)
        {
            _lasers[i].Init(_raycastMask);
        }
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }


    // - METHODS - - - - - - - - - - - - - - - - -

    // Subscribe/Unsubscribe
    private void Subscribe()
    {
        KCE_WheelColorChange.wheelColorChanged += OnWheelColorChanged;
        KCE_WheelTurnOff.wheelTurnedOff += OnWheelTurnedOff;

        KCE_WorldZone.stuckInput += OnStuckInput;
    }

    private void Unsubscribe()
    {
        KCE_WheelColorChange.wheelColorChanged -= OnWheelColorChanged;
        KCE_WheelTurnOff.wheelTurnedOff -= OnWheelTurnedOff;

        KCE_WorldZone.stuckInput -= OnStuckInput;
    }

    // Stuck events
    // Listeners
    private void OnStuckInput()
    {
        for (var i = 0; i < _lasers.Length; i++)
        {
            _lasers[i].HandleStuckInput();
        }
    }

    // Wheel events
    // Listeners
    private void OnWheelTurnedOff()
    {
        for (var i = 0; i < _lasers.Length; i++)
        {
            var laser = _lasers[i];

            laser.Disable();
            // Unstuck runs even for lasers that were already disabled, since Disable does nothing
            // for those.
            laser.Unstuck();
        }
    }

    private void OnWheelColorChanged(KCE_Color color)
    {
        for (var i = 0; i < _lasers.Length; i++)
        {
            var laser = _lasers[i];

            laser.UpdateColor(color);
            // The crystal is cleared after the recolor, so the next FixedUpdate tests crystals
            // against the new color.
            laser.ClearHitCrystalOnWheelMove();
        }
    }
}
