/*
 * Vehicle damager of the Cave type in the Single group, reporting its own transform.
 */
using UnityEngine;

public class CaveDamager : MonoBehaviour, IVehicleDamager
{
    public DamagerType damagerType { get { return DamagerType.Cave; } }
    public DamagerGroup damagerGroup { get { return DamagerGroup.Single; } }

    Transform IVehicleDamager.transform { get { return transform; } }
}
