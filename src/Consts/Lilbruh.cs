/*
 * Two one-second driving delays, one for appearing and one for disappearing.
 */
namespace Consts {
    public static class Lilbruh {
        public const float AppearingDrivingDelay    = 1f;
        public const float DisappearingDrivingDelay = 1f;
    }
}
