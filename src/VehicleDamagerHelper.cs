/*
 * Static helpers that turn a 2D collider into its IVehicleDamager and sort damager types into
 * bumpers or not. A collider qualifies only when it is non-null and tagged "Damager"; then the
 * IVehicleDamager component on its object is returned, else null. The IsBumper overloads chain
 * collider to damager to type and return false at any null step.
 */
using UnityEngine;

public static class VehicleDamagerHelper
{
    public static IVehicleDamager GetVehicleDamager(Collider2D collider)
    {
        IVehicleDamager damager = null;
        if (null != collider && collider.CompareTag("Damager"))
        {
            damager = collider.GetComponent<IVehicleDamager>();
        }
        return damager;
    }

    public static IVehicleDamager GetDamager(Collider2D collider)
    {
        IVehicleDamager damager = null;
        if (null != collider && collider.CompareTag("Damager"))
        {
            damager = collider.GetComponent<IVehicleDamager>();
        }
        return damager;
    }

    /// <summary>
    /// Returns true only for the listed types; any other DamagerType value counts as not a bumper.
    /// </summary>
    public static bool IsBumper(DamagerType type)
    {
        switch (type)
        {
            case DamagerType.Snowdrift:
            case DamagerType.Totem:
            case DamagerType.LogBox:
            case DamagerType.RockBox:
            case DamagerType.RisingBox:
            case DamagerType.Barrel:
            case DamagerType.Mole:
            case DamagerType.Goat:
            case DamagerType.SlimedBug:
            case DamagerType.DesertBeetle:
            case DamagerType.StoneBox:
            case DamagerType.TornadoRock:
            case DamagerType.TornadoHead:
            case DamagerType.TornadoDoor:
            case DamagerType.TornadoArrow:
            case DamagerType.TornadoPiano:
            case DamagerType.TornadoPumpkin:
            case DamagerType.TornadoChase:
                return true;

            default:
                return false;
        }
    }

    public static bool IsBumper(IVehicleDamager damager)
    {
        return null != damager && IsBumper(damager.damagerType);
    }

    public static bool IsBumper(Collider2D collider)
    {
        return IsBumper(GetDamager(collider));
    }

    /// <summary>
    /// True while either the bubble powerup or gum is in use, read from their static state on each
    /// access.
    /// </summary>
    public static bool isProtected { get { return BubblePowerup.isBeingUsed || Race.Gum.isBeingUsed; } }
}
