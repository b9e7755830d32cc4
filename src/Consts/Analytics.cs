/*
 * Groups a game name, game key and secret key for release analytics, plus a matching set for
 * development analytics, all as compile-time string constants.
 */
using UnityEngine;

namespace Consts
{
    public static class Analytics
    {
        public const string ReleaseGameName = "Summer Catchers";
        public const string ReleaseGameKey = "YOUR_RELEASE_GAME_KEY";
        public const string ReleaseSecretKey = "YOUR_RELEASE_SECRET_KEY";
        public const string DevelopmentGameName = "Summer Catchers Development";
        public const string DevelopmentGameKey = "YOUR_DEVELOPMENT_GAME_KEY";
        public const string DevelopmentSecretKey = "YOUR_DEVELOPMENT_SECRET_KEY";
    }
}
