/*
 * A stash entry that carries only a modificator name: amount reads -1 and the probability values
 * read 0, writes to them are ignored, it never normalizes, and Init does nothing.
 */
using DALRITRO.Items;
using DALRITRO.Utilities;

public class TutorialStashedModificator : IStashedModificator, IProbable
{
    private ModificatorName _name;

    public ModificatorName name => _name;

    public int amount
    {
        get => -1;
        set { }
    }

    public bool isNormalizable
    {
        get => false;
    }

    public float unNormalizedProbability
    {
        get => default;
        set { }
    }

    public float probability
    {
        get => default;
    }

    public TutorialStashedModificator(ModificatorName name)
    {
        _name = name;
    }

    public void Init(AModificatorStash owner, IModItem item)
    {

    }
}
