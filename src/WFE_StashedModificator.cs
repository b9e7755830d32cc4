/*
 * A stashed-modificator entry that carries only a name: amount reads −1, both probabilities read
 * 0, it is not normalizable, setters discard their values and Init does nothing.
 */
using DALRITRO.Items;
using DALRITRO.Utilities;

public class WFE_StashedModificator : IStashedModificator, IProbable
{
    private ModificatorName _name;
    public ModificatorName name     => _name;

    public int              amount  { get => -1; set { } }
    public bool             isNormalizable => false;
    public float            unNormalizedProbability { get => 0; set { } }
    public float            probability => 0;

    public WFE_StashedModificator(ModificatorName name)
    {
        _name = name;
    }

    public void Init(AModificatorStash owner, IModItem item) {}
}
