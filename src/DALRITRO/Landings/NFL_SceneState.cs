/*
 * Seven scene states; the shop and callboard stages come before Usual, which is 4.
 */
namespace DALRITRO.Landings
{
    public enum NFL_SceneState
    {
        ShopPresentation,
        AfterShopPresentation,
        CallboardPresentation,
        AfterCallboardPresentation,
        Usual,
        BeforeBoss,
        Boss,
    }
}
