/*
 * Stash that stays empty after Init and ignores item-manager updates and uses.
 */
using DALRITRO.Items;
using DALRITRO.Utilities;
using DALRITRO.Utilities.Generics;
using UnityEngine;

public class TestRandomModificatorStash : BaseModificatorStash<StashedModificator>
{
    public override void UpdateItemManager()
    {
    }

    public override void UseModificator(ModificatorName name, int amount = 1)
    {
    }
}
