/*
 * Four attack types, with None declared last at 3 rather than first.
 */
namespace TornadoBossInternal
{
    public enum AttackType
    {
        Rubbish,
        Suction,
        Chase,
        None,
    }
}
