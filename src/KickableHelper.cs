/*
 * Chooses between two kickables by their order value.
 */
using UnityEngine;

public static class KickableHelper
{
    /// <summary>
    /// A null argument yields the other argument; otherwise the higher order wins and b wins ties,
    /// so orders 2 and 2 return b.
    /// </summary>
    public static IKickable Closest(IKickable a, IKickable b)
    {
        if(null == a)
        {
            return b;
        }

        if(null == b)
        {
            return a;
        }

        return a.order <= b.order
             ? b
             : a;
    }
}
