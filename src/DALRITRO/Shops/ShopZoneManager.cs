/*
 * After base initialisation, unlocks the zones and makes ShopMain the current input zone.
 */
namespace DALRITRO.Shops
{
    public class ShopZoneManager : InputZoneManager
    {
        public override void Init()
        {
            base.Init();

            UnlockZones();
            SetCurrentZone(ZoneName.ShopMain);
        }
    }
}
