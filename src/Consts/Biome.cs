/*
 * Fixes the default biome name as BiomeName.NightForest.
 */
using UnityEngine;

namespace Consts
{
    public static class Biome
    {
        public const BiomeName DefaultBiomeName = BiomeName.NightForest;
    }
}
