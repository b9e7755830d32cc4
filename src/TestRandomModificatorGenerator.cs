/*
 * Generator that picks from a fixed set of five names through the Random array extension. Refuse
 * does nothing, and canGenerate is true because the set is non-empty.
 */
using DALRITRO.Utilities;

public class TestRandomModificatorGenerator : AModificatorGenerator
{
    private static readonly ModificatorName[] kModificatorSet = new[]
    {
        ModificatorName.Jumper,
        ModificatorName.Bumper,
        ModificatorName.Booster,
        ModificatorName.Slam,
        ModificatorName.Propeller
    };

    public override bool canGenerate => kModificatorSet.Length > 0;

    public override void Refuse(ModificatorName name) { }

    protected override ModificatorName GenerateInternal()
    {
        return kModificatorSet.Random();
    }
}
