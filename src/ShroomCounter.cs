/// <summary>
/// Keeps an animated counter on the money amount: set on Awake, then following change events until
/// destroyed.
/// </summary>
public class ShroomCounter : BaseAnimCounter
{
    protected override void Awake()
    {
        base.Awake();

        ItemManager.onMoneyAmountChanged += SetCount;
        UpdateCounter(ItemManager.I.money);
    }

    protected virtual void OnDestroy()
    {
        ItemManager.onMoneyAmountChanged -= SetCount;
    }
}
