/// <summary>
/// Stash where using a battery does nothing, so battery counts never drop; every other modificator
/// is used through the base stash.
/// </summary>
public class DDR_ModificatorStash : UsualModificatorStash
{
    public override void UseModificator(ModificatorName name, int amount = 1)
    {
        switch (name)
        {
            case ModificatorName.Battery:
                return;

            default:
                base.UseModificator(name, amount);
                break;
        }
    }
}
