/*
 * Asset with one fixed clip and fixed volume and pitch for game UI sounds; pitch may range from -3
 * to 3, unlike volume's 0–1.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Audio/GameUI/GameUIAudioClipPreset")]
public class GameUIAudioClipPreset : BaseGameUIAudioClipPreset
{
    [SerializeField]
    protected AudioClip _clip;
    [SerializeField, Range(0.0f, 1.0f)]
    protected float _volume = 1.0f;
    [SerializeField, Range(-3.0f, 3.0f)]
    protected float _pitch = 1.0f;

    public override AudioClip clip { get { return _clip; } }
    public override float volume { get { return _volume; } }
    public override float pitch { get { return _pitch; } }
}
