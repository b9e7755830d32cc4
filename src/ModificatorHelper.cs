/*
 * Maps each modificator name to the holder type whose prefab shows it, which
 * ModificatorHolderDispatcher uses to pick and cache holders. Most names have their own holder.
 * Carrot, Salt, Sapling, Spray and Suction all share the Cannon holder, and Slam shares the Jumper
 * holder with Jumper. Any name not listed maps to None. Names that share a holder type also share
 * one instance under the same parent when fetched through GetOrCreate.
 */
using UnityEngine;
using DALRITRO.Utilities;

public static class ModificatorHelper
{
    #region Methods

    public static ModificatorHolder GetHolderType(ModificatorName modificator)
    {
        switch (modificator)
        {
            case ModificatorName.Axe:
                return ModificatorHolder.Axe;

            case ModificatorName.Bat:
                return ModificatorHolder.Bat;

            case ModificatorName.Brush:
                return ModificatorHolder.Brush;

            case ModificatorName.Pick:
                return ModificatorHolder.Pick;

            case ModificatorName.Booster:
                return ModificatorHolder.Booster;

            case ModificatorName.Bumper:
                return ModificatorHolder.Bumper;

            // These five names fire through the same cannon holder.
            case ModificatorName.Carrot:
            case ModificatorName.Salt:
            case ModificatorName.Sapling:
            case ModificatorName.Spray:
        case ModificatorName.Suction:
            return ModificatorHolder.Cannon;

        case ModificatorName.Flamethrower:
            return ModificatorHolder.Flamethrower;

            case ModificatorName.Jumper:
            return ModificatorHolder.Jumper;

            case ModificatorName.Propeller:
                return ModificatorHolder.Propeller;

            case ModificatorName.Stormshield:
                return ModificatorHolder.Stormshield;

            // Slam reuses the Jumper holder rather than a holder of its own.
            case ModificatorName.Slam:
                return ModificatorHolder.Jumper;

            case ModificatorName.Scissors:
                return ModificatorHolder.Scissors;

            case ModificatorName.SustainedScissors:
                return ModificatorHolder.SustainedScissors;

            case ModificatorName.Mushroomer:
                return ModificatorHolder.Mushroomer;

            case ModificatorName.Juicer:
                return ModificatorHolder.Juicer;

            case ModificatorName.Battery:
                return ModificatorHolder.Battery;

            case ModificatorName.Gift:
                return ModificatorHolder.Gift;

            // Unlisted names get None; what the dispatcher's prefab lookup does with None depends
            // on its container.
            default:
                return ModificatorHolder.None;
        }
    }

    #endregion
}
