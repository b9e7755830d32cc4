/*
 * Makes Chuchunya's collider a single damager of type Chuchunya for the vehicle. The controller
 * switches damage on and off through state, which only toggles the collider, and Awake tags the
 * object "Damager".
 */
using UnityEngine;

/// <summary>
/// Controls Chuchunya's damage events
/// </summary>
public class ChuchunyaDamager : MonoBehaviour, IVehicleDamager
{
    #region IVehicleDamager

    public DamagerType damagerType { get { return DamagerType.Chuchunya; } }

    public DamagerGroup damagerGroup { get { return DamagerGroup.Single; } }

    Transform IVehicleDamager.transform { get { return transform; } }

    #endregion


    #region Exposed To Inspector

    [SerializeField]
    private Collider2D _collider;

    #endregion


    #region Public Accessors

    public bool state { get { return _collider.enabled; } set { _collider.enabled = value; } }

    #endregion


    #region Monobehaviour

    void Awake()
    {
        tag = "Damager";
    }

    #endregion
}
