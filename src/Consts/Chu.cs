/*
 * Fixes the default Chu skin name as ChuSkinName.Regular.
 */
using UnityEngine;

namespace Consts
{
    public static class Chu
    {
        public const ChuSkinName DefaultSkinName = ChuSkinName.Regular;
    }
}
