/*
 * Game UI preset with a single fixed clip; volume and pitch call Random on their ranges at every
 * read, so each inherited Play call samples them afresh.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Audio/GameUI/RandomParamsGameUIAudioClipPreset")]
public class RandomParamsGameUIAudioClipPreset : BaseGameUIAudioClipPreset
{
    [SerializeField]
    protected AudioClip _clip;
    [SerializeField, MinMaxRange(0.0f, 1.0f)]
    protected FloatRange _volume = new FloatRange(1.0f, 1.0f);
    [SerializeField]
    protected FloatRange _pitch = new FloatRange(1.0f, 1.0f);

    public override AudioClip clip { get { return _clip; } }
    public override float volume { get { return _volume.Random(); } }
    public override float pitch { get { return _pitch.Random(); } }

    public FloatRange volumeRange { get { return _volume; } }
    public FloatRange pitchRange { get { return _pitch; } }
}
