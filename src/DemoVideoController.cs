/*
 * Plays a demo video and then moves on to the master scene, either when playback ends or when any
 * player presses the master-menu input. Start preloads that scene and keeps Update disabled until
 * the video player is prepared, then fades the eclipse in and enables Update. A skip disables
 * Update again, fades the eclipse and the audio out with the skip preset, waits on the eclipse,
 * and only then loads the scene.
 */
using System.Collections;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Video;

public class DemoVideoController : MonoBehaviour
{
  private const float kZeroVolume = 0f;

  private const SceneName kNextScene = SceneName.Master;

  #region VideoController

  [SerializeField] private VideoPlayer _player;
  [SerializeField] private AudioSource _audioSource;

  private bool isSkipWanted
  {
    get
    {
      foreach (var player in InputManager.I.players)
      {
        if (player.masterMenu)
        {
          return true;
        }
      }
      return false;
    }
  }

  [SerializeField] private UIEclipse _eclipse;
  [SerializeField] private EclipsePreset _startEclipsePreset;
  [SerializeField] private EclipsePreset _skipEclipsePreset;

  #endregion // VideoController

  private IEnumerator Start()
  {
    // Keeps Update, and with it the skip check, from running before the video is prepared and the
    // start fade has begun.
    enabled = false;
    SceneLoadManager.I.PreloadSceneAsync(kNextScene);

    _eclipse.Init();
    while (!_player.isPrepared)
    {
      yield return null;
    }

    EclipseHelper.Fade(_eclipse, _startEclipsePreset);
    enabled = true;
  }

  private void Update()
  {
    if (isSkipWanted)
    {
      StartCoroutine(SkipCoroutine());
    }

    // Once the player is prepared, not playing is taken to mean the video has finished.
    if (_player.isPrepared && !_player.isPlaying)
    {
      SceneLoadManager.I.LoadScene(kNextScene);
    }
  }

  private IEnumerator SkipCoroutine()
  {
    // Disabling stops Update from starting this coroutine again on every frame that the skip input
    // stays held.
    enabled = false;
    EclipseHelper.Fade(_eclipse, _skipEclipsePreset);
    _audioSource.DOFade(kZeroVolume, _skipEclipsePreset.duration)
      .SetDelay(_skipEclipsePreset.delay)
      .SetEase(Ease.InSine);

    yield return _eclipse.wait;
    SceneLoadManager.I.LoadScene(kNextScene);
  }
}
