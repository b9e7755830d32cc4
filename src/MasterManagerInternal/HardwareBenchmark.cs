/*
 * Measures frame time to choose an effects level, only while the saved level is Off. A run pauses
 * time, activates the internals object and tries each level from Full down, first warming up and
 * then timing it. It keeps the first level that meets the target, then saves it and resumes. Run
 * is ignored while a run is going, and Wait holds a coroutine until the run ends.
 */
namespace MasterManagerInternal {
  using System.Collections;
  using System.Diagnostics;
  using DALRITRO.Utilities;
  using UnityEngine;

  public class HardwareBenchmark : MonoBehaviour {
    public HardwareBenchmark.Wait wait {
      get {
        return _wait;
      }
    }

    private HardwareBenchmark() {
      _wait = new Wait(this);
    }

    private void Awake() {
      _internals.SetActive(false);
    }

    public void Run() {
      if ((!_isRunning)) {
        StartCoroutine(BenchmarkCoroutine());
      }
    }

    private IEnumerator BenchmarkCoroutine() {
      _isRunning = true;
      var optionsManager = OptionsManager.I;
      var settings = optionsManager.settings;
      // Any level other than Off skips the run and leaves the saved level as it is.
      if (settings.effectsLevel == EffectsLevel.Off) {
        var timeManager = TimeManager.I;
        var fittingLevel = EffectsLevel.Off;
        var timer = new Stopwatch();
        {
          _internals.SetActive(true);
          timeManager.Pause();
          // These waits count unscaled time, so a time scale does not slow them.
          yield return new WaitForSecondsRealtime(_preWarmupDuration);
          var i = 0;
          var count = kEffectsLevels.Length;
          while ((i < count)) {
            var level = kEffectsLevels[i];
            var current = settings;
            current.effectsLevel = level;
            // Vsync is off for the test so frame times are not capped at the display rate.
            current.vsync = false;
            optionsManager.Apply(current);
            {
              var localTime = 0f;
              while ((localTime < _levelWarmupDuration)) {
                localTime += Time.unscaledDeltaTime;
                yield return null;
              }
            }
            {
              var startFrameCount = Time.frameCount;
              timer.Reset();
              timer.Start();
              {
                var localTime = 0f;
                while ((localTime < _levelMeasureDuration)) {
                  localTime += Time.unscaledDeltaTime;
                  yield return null;
                }
              }
              timer.Stop();
              var elapsedFrames = Time.frameCount - startFrameCount;
              // The value is seconds per frame: 0.75 s over 45 frames gives about 0.0167, which is
              // at or under the 0.02 target, so that level is kept.
              var averageFramerate = timer.ElapsedMilliseconds * 0.001 / elapsedFrames;
              var targetMet = (averageFramerate <= _targetFramerate);
              if (targetMet) {
                fittingLevel = level;
                break;
              }
            }
            {
              var next = (i + 1);
              i = next;
              continue;
            }
          }
          // If no level meets the target, fittingLevel stays Off.
          settings.effectsLevel = fittingLevel;
          optionsManager.Save(settings);
          timeManager.Unpause();
          _internals.SetActive(false);
        }
      }
      
      _isRunning = false;
    }

    [SerializeField] private GameObject _internals;

    [SerializeField] private float _preWarmupDuration = 1f;

    [SerializeField] private float _levelWarmupDuration = 0.25f;

    [SerializeField] private float _levelMeasureDuration = 0.75f;

    /// <summary>
    /// Target in seconds per frame; 0.02 means 20 ms, or 50 frames a second.
    /// </summary>
    [SerializeField] private float _targetFramerate = 0.02f;

    private static readonly EffectsLevel[] kEffectsLevels = {
        EffectsLevel.Full,
        EffectsLevel.High,
        EffectsLevel.Medium,
        EffectsLevel.Low,
        EffectsLevel.Off,
    };

    private bool _isRunning;

    private HardwareBenchmark.Wait _wait;

    /// <summary>
    /// Keeps a yielding coroutine waiting while a run is going; before Run is called or after the
    /// run ends it does not wait.
    /// </summary>
    public class Wait : CustomYieldInstruction {
      public override bool keepWaiting {
        get {
          return _owner._isRunning;
        }
      }

      public Wait(HardwareBenchmark owner) {
        _owner = owner;
      }

      private HardwareBenchmark _owner;
    }
  }
}
