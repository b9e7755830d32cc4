/*
 * A generator that hands out only Pick, one at a time: generating blocks further output until a
 * modificator is used, and refusals change nothing.
 */
using DALRITRO.Utilities;

public class WFE_ModificatorGenerator : AModificatorGenerator
{
    private bool _canGenerate = true;

    public override bool canGenerate => _canGenerate;

    protected override void UseInternal(ModificatorName name)
    {
        // Any use reopens generation, whatever name is passed.
        _canGenerate = true;
    }

    public override void Refuse(ModificatorName name) {}

    protected override ModificatorName GenerateInternal()
    {
        _canGenerate = false;
        return ModificatorName.Pick;
    }
}
