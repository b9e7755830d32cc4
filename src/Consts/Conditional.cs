using UnityEngine;

namespace Consts
{
    public static class Conditional
    {
        /// <summary>
        /// nameof produces a string equal to the symbol's own name, so these constants can be
        /// passed to attributes such as [Conditional] without typing string literals.
        /// </summary>
        public const string DEVELOPMENT_BUILD = nameof(DEVELOPMENT_BUILD);

        public const string UNITY_EDITOR = nameof(UNITY_EDITOR);

        public const string UNITY_STANDALONE = nameof(UNITY_STANDALONE);

        /// <summary>
        /// Used by Unity Cloud Build.
        /// </summary>
        public const string CLOUDBUILD = nameof(CLOUDBUILD);

        /// <summary>
        /// Builds the game in demo state, which means it has no access to race scenes.
        /// </summary>
        public const string SC_DEMO = nameof(SC_DEMO);
    }
}
