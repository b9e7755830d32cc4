/*
 * Game UI preset that chooses a clip from an array and volume and pitch from ranges, calling
 * Random anew on every property read; its inherited Play reads each property once.
 */
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Audio/GameUI/RandomGameUIAudioClipPreset")]
public class RandomGameUIAudioClipPreset : BaseGameUIAudioClipPreset
{
    [SerializeField]
    protected AudioClip[] _clips;
    [SerializeField, MinMaxRange(0.0f, 1.0f)]
    protected FloatRange _volume = new FloatRange(1.0f, 1.0f);
    [SerializeField]
    protected FloatRange _pitch = new FloatRange(1.0f, 1.0f);

    public override AudioClip clip
    {
        get
        {
            // A null or empty _clips gives a null clip, which the server skips without playing.
            return _clips.IsNullOrEmpty() ? null : _clips.Random();
        }
    }
    public override float volume { get { return _volume.Random(); } }
    public override float pitch { get { return _pitch.Random(); } }

    public AudioClip[] clips { get { return _clips; } }
    public FloatRange volumeRange { get { return _volume; } }
    public FloatRange pitchRange { get { return _pitch; } }
}
