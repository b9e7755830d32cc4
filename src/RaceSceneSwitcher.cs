/*
 * Loads the current or next biome scene, either at once or behind a fade. In the fade, the master
 * volume fades out, the eclipse preset plays, and the load waits for whichever of the two finishes
 * later.
 */
using UnityEngine;
using UnityEngine.Serialization;
using DG.Tweening;
using DALRITRO.Utilities;

public class RaceSceneSwitcher : MonoBehaviour 
{
  public enum Destination
  {
    Current,
    Next
  }

  private const float kEndAlpha = 1;

  [SerializeField]
  private BaseRaceSceneSwitcherConfig _config;

  [SerializeField, FormerlySerializedAs("_currentLanding")]
  private SceneNameStableEnum _currentBiomeScene;

  [SerializeField, FormerlySerializedAs("_nextLanding")]
  private SceneNameStableEnum _nextBiomeScene;

  [SerializeField]
  private UIEclipse _eclipse;

  public UIEclipse eclipse
  {
    get
    {
      return _eclipse;
    }
  }

  public BaseRaceSceneSwitcherConfig config
  {
    get
    {
      return _config;
    }
    set
    {
      // A null assignment is ignored and the previous config stays.
      if(value != null)
        _config = value; 
    }
  }

  public bool Switch(Destination destination, bool withEclipse = true)
  {
    // Returns false without loading when the object is inactive or the component is disabled.
    if(!isActiveAndEnabled)
      return false;

    SceneName scene;

    switch(destination)
    {
      case Destination.Next:
        scene = _nextBiomeScene;
        break;

      default:
        scene = _currentBiomeScene;
        break;
    }

    if(withEclipse)
    {
      var audioFadeDelay = _config.audioFadeDelay;
      var audioFadeDuration = _config.audioFadeDuration;
      var eclipsePreset = _config.eclipsePreset;     
      
      var audioEclipseDuration = audioFadeDelay + audioFadeDuration;
      var eclipseTotalDuration = eclipsePreset.totalDuration;

      // Example: an audio delay of 0.5 s and an audio fade of 1 s give 1.5 s. With an eclipse
      // lasting 2 s, the scene loads after 2 s.
      var duration = Mathf.Max(audioEclipseDuration, eclipseTotalDuration);

      SaveIndicator.I.Show();

      CoroutineUtility.Invoke(this, () => SceneLoadManager.I.LoadScene(scene), duration);

      GameplayMixerManager.I.server
        .FadeMasterVolume(0, audioFadeDuration, audioFadeDelay, false, Ease.Linear);

      EclipseHelper.Fade(_eclipse, eclipsePreset);
    }
    else
    {
      SceneLoadManager.I.LoadScene(scene);
    }

    return true;
  }
}
