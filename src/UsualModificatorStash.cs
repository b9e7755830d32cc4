/*
 * Fills the stash from the item manager's available items at Init and keeps a per-name balance
 * that drops as modificators are used. Each use also lowers the item manager's count and notifies
 * the generator.
 */
using System.Collections.Generic;
using DALRITRO.Items;
using DALRITRO.Utilities;
using DALRITRO.Utilities.Generics;

public class UsualModificatorStash : BaseModificatorStash<StashedModificator>
{
    private Dictionary<ModificatorName, int> _balance = new Dictionary<ModificatorName, int>(Comparers.ModificatorNameComparer);

    protected override void InitInternal()
    {
        base.InitInternal();
        GetFromItemManager();
    }

    /// <summary>
    /// Throws when the name was never loaded. Otherwise it updates the item manager, then the local
    /// balance and total, then the generator, in that order.
    /// </summary>
    public override void UseModificator(ModificatorName name, int amount = 1)
    {
        ThrowIf.Dictionary.ContainsNoKey(_balance, name, "Stash has no modificator with name {0}", name);

        ItemManager.I.SubModItemAmount(name, 1);

        _balance[name] -= amount;
        _totalAmount -= amount;

        _generator.Use(name);
    }

    public override void UpdateItemManager()
    {
    }

    /// <summary>
    /// Also replaces the balance, so a repeated Init starts with an empty one.
    /// </summary>
    protected override void ResetAll()
    {
        base.ResetAll();
        _balance = new Dictionary<ModificatorName, int>(Comparers.ModificatorNameComparer);
    }

    private void SetBalance()
    {
        foreach (IStashedModificator stashedModificator in _stashedModificators)
        {
            _balance[stashedModificator.name] = stashedModificator.amount;
        }
    }

    /// <summary>
    /// Items with zero or negative probability are still stashed and indexed, but are not counted
    /// in totalAmount. Probabilities are recalculated before balances are copied from the entries'
    /// amounts.
    /// </summary>
    private void GetFromItemManager()
    {
        IModItem[] modItems = ItemManager.I.GetAvailableModItems();
        for (int i = 0, count = modItems.Length; i < count; i++)
        {
            IModItem item = modItems[i];
            StashedModificator stashedModificator = new StashedModificator();
            stashedModificator.Init(this, item);

            _stashedModificators.Add(stashedModificator);
            _container[stashedModificator.name] = stashedModificator;
            if (item.probability > 0)
            {
                _totalAmount += item.amount;
            }
        }

        RecalculateProbabilities();
        SetBalance();
    }

    private void SetToItemManager()
    {
        foreach (KeyValuePair<ModificatorName, int> kvp in _balance)
        {
            ItemManager.I.SetModItemAmount(kvp.Key, kvp.Value);
        }
    }
}
