/*
 * Five points with None last at 4, so the default value 0 is AttackSuction.
 */
namespace TornadoBossInternal
{
    public enum Point
    {
        AttackSuction,
        AttackChase,
        Offscreen,
        Distant,
        None,
    }
}
