/*
 * Fixes the default car name as CarName.Handicraft.
 */
using UnityEngine;
using BitStrap;

namespace Consts
{
    public static class Car
    {
        public const CarName DefaultCarName = CarName.Handicraft;
    }
}
