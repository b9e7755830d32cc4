/*
 * Forwards each use straight to the generator, ignoring amount, and leaves item manager updates
 * empty.
 */
using DALRITRO.Items;

public class WFE_ModificatorStash : BaseModificatorStash<StashedModificator>
{
    public override void UpdateItemManager() {}

    public override void UseModificator(ModificatorName name, int amount = 1)
    {
        _generator.Use(name);
    }
}
