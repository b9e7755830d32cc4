/*
 * Reports stormshield use straight to the generator and ignores amount. Every other modificator
 * takes the usual stash path.
 */
using Modificators;

public class STB_ModificatorStash : UsualModificatorStash
{
    public override void UseModificator(ModificatorName name, int amount = 1)
    {
        switch (name) {
            case ModificatorName.Stormshield:
                _generator.Use(name);
                break;
            default:
                base.UseModificator(name, amount);
                break;
        }
    }
}
