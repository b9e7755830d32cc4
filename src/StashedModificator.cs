using DALRITRO.Items;
using DALRITRO.Utilities;

/// <summary>
/// One stashed entry. Its amount and weight are copied from the item at Init, while its name and
/// normalizable flag are read from the item on each access.
/// </summary>
public class StashedModificator : IStashedModificator, IProbable
{
    private AModificatorStash _owner;
    private IModItem _item;

    public int amount { get; set; }

    /// <summary>
    /// A normalizable entry returns weight times amount times the owner's scaling factor, for
    /// example 0.5 × 2 × 0.2 = 0.2. Other entries return their fixed weight unscaled.
    /// </summary>
    public float probability
    {
        get
        {
            if (_item.isNormalizable)
            {
                return unNormalizedProbability * amount * _owner.invTotalProbability;
            }
            return unNormalizedProbability;
        }
    }

    public IModItem item
    {
        get { return _item; }
    }

    public ModificatorName name
    {
        get { return _item.modName; }
    }

    public bool isNormalizable
    {
        get { return _item.isNormalizable; }
    }

    public float unNormalizedProbability
    {
        get;
        set;
    }

    public void Init(AModificatorStash owner, IModItem item)
    {
        _owner = owner;
        _item = item;

        amount = _item.amount;
        unNormalizedProbability = item.probability;
    }
}
