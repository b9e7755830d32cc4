/*
 * Five intro event names with implicit values 0 to 4, End declared last.
 */
namespace DALRITRO.Intro
{
    public enum IntroEventName
    {
        PlayCricketSound,
        StopCricketSound,
        BlinkShopSign,
        PresentCar,
        End,
    }
}
