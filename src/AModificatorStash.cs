/*
 * Holds the pool of stashed modificators that a generator draws from, kept both as an ordered list
 * and as a lookup by name. AModificatorStash defines the public surface. BaseModificatorStash adds
 * two running totals: the summed weight of normalizable entries and the summed fixed probability
 * of non-normalizable ones. Together these give the factor that scales normalizable weights so
 * that all probabilities add up to one. Init must run first: it stores the generator and then
 * calls InitInternal, which in the base resets every collection and total.
 */
using System.Collections.Generic;
using DALRITRO.Items;
using DALRITRO.Utilities;
using DALRITRO.Utilities.Generics;
using UnityEngine;

public abstract class AModificatorStash : MonoBehaviour
{
    protected AModificatorGenerator _generator;
    protected List<IStashedModificator> _stashedModificators = new List<IStashedModificator>();
    protected Dictionary<ModificatorName, IStashedModificator> _container =
        new Dictionary<ModificatorName, IStashedModificator>(Comparers.ModificatorNameComparer);

    public abstract int totalAmount { get; }
    public abstract float invTotalProbability { get; }

    /// <summary>
    /// Returns null when the name is not stashed, because TryGetValue leaves result at its default.
    /// </summary>
    public IStashedModificator this[ModificatorName name]
    {
        get
        {
            IStashedModificator result;
            _container.TryGetValue(name, out result);
            return result;
        }
    }

    /// <summary>
    /// Returns the live list rather than a copy, so callers see entries added later.
    /// </summary>
    public IList<IStashedModificator> modificators
    {
        get { return _stashedModificators; }
    }

    public void Init(AModificatorGenerator generator)
    {
        _generator = generator;
        InitInternal();
    }

    public abstract void UpdateItemManager();
    public abstract void UpdateTotalProbabilities(IStashedModificator modificator, float sign);
    public abstract void UseModificator(ModificatorName name, int amount = 1);
    protected abstract void InitInternal();
}

public abstract class BaseModificatorStash<T> : AModificatorStash where T : IStashedModificator, new()
{
    protected float _totalNormalizableProbability;
    protected float _totalNonnormalizableProbability;
    protected int _totalAmount;

    /// <summary>
    /// This is the share left for normalizable entries, divided by their total weight. For example,
    /// fixed probabilities summing to 0.2 and normalizable weights summing to 4 give (1 - 0.2) / 4
    /// = 0.2. A zero or negative normalizable total yields 0 instead of dividing by it.
    /// </summary>
    public override float invTotalProbability
    {
        get
        {
            if (_totalNormalizableProbability <= 0) return 0f;
            return Mathf.Max(0, 1f - _totalNonnormalizableProbability) / _totalNormalizableProbability;
        }
    }

    public override int totalAmount
    {
        get { return _totalAmount; }
    }

    /// <summary>
    /// Moves a running total by one unit of the item's weight: sign +1 adds a unit and -1 removes
    /// one. The amount is not multiplied in here.
    /// </summary>
    public override void UpdateTotalProbabilities(IStashedModificator modificator, float sign)
    {
        if (modificator.isNormalizable)
        {
            _totalNormalizableProbability += sign * modificator.unNormalizedProbability;
        }
        else
        {
            _totalNonnormalizableProbability += sign * modificator.unNormalizedProbability;
        }
    }

    protected override void InitInternal()
    {
        ResetAll();
    }

    protected virtual void ResetAll()
    {
        _stashedModificators = new List<IStashedModificator>();
        _container = new Dictionary<ModificatorName, IStashedModificator>(Comparers.ModificatorNameComparer);
        _totalNormalizableProbability = 0f;
        _totalNonnormalizableProbability = 0f;
        _totalAmount = 0;
    }

    /// <summary>
    /// Rebuilds both totals from scratch, weighting each entry by its amount. It then throws if the
    /// fixed probabilities add up to more than 1.
    /// </summary>
    protected void RecalculateProbabilities()
    {
        _totalNormalizableProbability = 0f;
        _totalNonnormalizableProbability = 0f;
        foreach (IStashedModificator item in _stashedModificators)
        {
            float amount = item.amount;
            float probability = item.unNormalizedProbability * amount;

            if (item.isNormalizable)
            {
                _totalNormalizableProbability += probability;
            }
            else
            {
                _totalNonnormalizableProbability += probability;
            }
        }

        ThrowIf.Argument.IsGreaterThan(_totalNonnormalizableProbability, 1f, "Some of non-normalizable probabilities is greater than 1.0");
    }
}
