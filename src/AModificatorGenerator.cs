/*
 * Base for generators that pick a ModificatorName and keep per-modificator bookkeeping that
 * subclasses use in their probability rules. Init must run first: it initialises the stash, gives
 * each stash modificator a dense id in enumeration order, and sizes the two tracking arrays to
 * match. Generate hands the choice to GenerateInternal, then advances a global generation counter
 * and records that id's last index and outstanding count. Use lowers the outstanding count after
 * UseInternal. Names absent from the stash are still returned but are not tracked.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class AModificatorGenerator : MonoBehaviour
{
    [SerializeField]
    protected AModificatorStash _stash;

    protected Dictionary<ModificatorName, int> _stashedModificatorIDs;

    /// <summary>
    /// Indexed by stash id; holds the _totalGeneratedCount value at that modificator's latest
    /// generation, or 0 if it was never generated.
    /// </summary>
    protected int[] _generatedLastIndex;
    /// <summary>
    /// Generated minus used per id; for example, generated twice and used once gives 1.
    /// </summary>
    protected int[] _simultaneousCount;

    protected int _totalGeneratedCount;

    public abstract bool canGenerate { get; }

    public virtual void Init()
    {
        _stash.Init(this);
        InitInternal();
    }
    
    public abstract void Refuse(ModificatorName name);

    public ModificatorName Generate()
    {
        var modificatorName = GenerateInternal();
        AccountGeneratedModificator(modificatorName);
        return modificatorName;
    }

    public void Use(ModificatorName name)
    {
        UseInternal(name);
        AccountUsedModificator(name);
    }

    protected abstract ModificatorName GenerateInternal();

    protected virtual void UpdateStashProbabilities(IStashedModificator modificator, int amount)
    {
        modificator.amount += amount;
        _stash.UpdateTotalProbabilities(modificator, Mathf.Sign(amount));
    }
    
    protected virtual void UseInternal(ModificatorName name) { }

    private void AccountGeneratedModificator(ModificatorName name)
    {
        if (_stashedModificatorIDs.TryGetValue(name, out var id))
        {
            _totalGeneratedCount++;
            _generatedLastIndex[id] = _totalGeneratedCount;
            _simultaneousCount[id]++;
        }
    }

    private void AccountUsedModificator(ModificatorName name)
    {
        if (_stashedModificatorIDs.TryGetValue(name, out var id))
        {
            _simultaneousCount[id]--;
        }
    }

    private void InitInternal()
    {
        var modificators = _stash.modificators;
        var id = 0;
        var count = modificators.Count;

        _stashedModificatorIDs = new Dictionary<ModificatorName, int>(count);

        _generatedLastIndex = new int[count];
        _simultaneousCount = new int[count];

        foreach (var modificator in modificators)
        {
            _stashedModificatorIDs[modificator.name] = id++;
        }
    }
}

public abstract class BaseModificatorGenerator<T> : AModificatorGenerator
    where T : struct, IStashedModificator
{

}
