/*
 * Plays the base speaker effects, then also plays the ceiling debris particles.
 */
using UnityEngine;

public class STRE_StoneHeadSpeaker : BaseStoneHeadSpeaker
{
    [SerializeField] ParticleSystem _ceilDebris;

    protected override void PlaySpeakerEffects()
    {
        base.PlaySpeakerEffects();
        _ceilDebris.Play();
    }

}
