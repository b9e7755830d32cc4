/*
 * Starts the cave effects when BeginCaveInteraction is called: particles play at once, and the
 * music and ambience sources are faded through the FadeIn extension, each given its own current
 * volume and a duration from the shared preset.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class RMF_Cave : MonoBehaviour
{
  #region Components

  [SerializeField] private ParticleSystem _particles;
  [SerializeField] private AudioSource _music;
  [SerializeField] private AudioSource _ambience;

  #endregion // Components

  [SerializeField] private RMF_Preset _preset;

  public void BeginCaveInteraction()
  {
    PlayParticles();
    PlayAudioSources();
  }

  private void PlayParticles()
  {
    _particles.Play();
  }

  private void PlayAudioSources()
  {
    _music.FadeIn(_preset.caveMusicFadeOutDuration, _music.volume, 0f, 0f, false);
    _ambience.FadeIn(_preset.caveAmbienceFadeOutDuration, _ambience.volume, 0f, 0f, false);
  }
}
