/*
 * Two attack types: IceLaser is 0 and Lightning is 1.
 */
namespace WFB
{
    public enum AttackType
    {
        IceLaser,
        Lightning,
    }
}
