/*
 * Switches the boss's two damagers together: Enable turns the dipper's collider on and puts the
 * hit wave in Awaiting, and Disable turns both off.
 */
using UnityEngine;

public class GFB_DamagersController : MonoBehaviour
{
    [SerializeField]
    private GFB_DipperDamager _dipperDamager;

    [SerializeField]
    private GFB_HitWaveDamager _hitWaveDamager;

    public void Enable()
    {
        _dipperDamager.state = true;
        _hitWaveDamager.state = GFB_HitWaveDamager.State.Awaiting;
    }

    public void Disable()
    {
        _dipperDamager.state = false;
        _hitWaveDamager.state = GFB_HitWaveDamager.State.Inactive;
    }
}
