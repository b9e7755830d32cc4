/*
 * A tutorial stash that manages no items; each use goes to the generator, so in Auto mode the used
 * modificator is generated again, and amount is ignored.
 */
using UnityEngine;

using DALRITRO.Items;

public class TutorialModificatorStash : BaseModificatorStash<StashedModificator>
{
    [SerializeField] private TutorialModificatorGenerator _tutorialGenerator;

    public override void UpdateItemManager()
    {
        // NOTE: Do nothing
    }

    public override void UseModificator(ModificatorName name, int amount = 1)
    {
        _tutorialGenerator.OnModificatorUsed(name);
    }
}
