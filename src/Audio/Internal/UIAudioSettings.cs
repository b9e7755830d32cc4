/*
 * Serializable volume and pitch pair; Default sets both to 1.0.
 */
namespace Audio.Internal
{
    [System.Serializable]
    public struct UIAudioSettings
    {
        public float volume;
        public float pitch;

        public static UIAudioSettings Default = new UIAudioSettings { volume = 1.0f, pitch = 1.0f };
    }
}
