/*
 * A pooled volcano obstacle that follows a fixed sequence of steps. OnInstantiate caches its
 * components and the visibility registry once and sets up the ejection. OnPop activates the
 * object, and then Spawn places it, stores its index and splash callback, passes the collect
 * callback to the ejection and starts a per-frame visibility check. While the volcano lies between
 * a point just ahead of the vehicle and the camera's right anchor, it is registered with
 * ObstacleVisibility. OnPush removes any registration that is still active, resets the animator
 * and deactivates the object.
 */
using System;
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;

namespace Quests.VolcanoesInternal {
  public class Volcano : Poolable<Volcano>, IVisibileObstacle {
    [SerializeField] VolcanoEjection _ejection             = null;
    [SerializeField] Transform       _target               = null;

    [SerializeField] Animator        _animator             = null;
    [SerializeField] VolcanoesPreset _preset               = null;

    GameObject _gameObject;
    Transform _transform;
    ObstacleVisibility<Volcano> _visibility;

    /// <summary>
    /// Stays -1 until Spawn assigns the index that is passed back through the splash callback.
    /// </summary>
    int _index = -1;
    Action<int> _onSplash;

    /// <summary>
    /// This is the loop condition of VisibilityCoroutine. The coroutine clears it itself once the
    /// volcano leaves view, and OnPush clears it as well.
    /// </summary>
    bool _isVisibilityBeingChecked;
    bool _isVisible;
    bool _isAvailable;
    bool _isLockedOn;

    public Transform target => _target;
    /// <summary>
    /// Spawn sets this to true; the setter is public so that other code can mark the volcano as
    /// used.
    /// </summary>
    public bool isAvailable {
      get { return _isAvailable; }
      set { _isAvailable = value; }
    }
    public bool isLockedOn => _isLockedOn;

    #region INTERFACE
    /// <summary>
    /// Fixed for every volcano: always the KC_Spices quest, and always allowed to generate.
    /// </summary>
    public QuestName questName => QuestName.KC_Spices;
    public bool canGenerate => true;
    #endregion

    /// <summary>
    /// The hashes are computed once for all instances, so each trigger call skips the string
    /// lookup.
    /// </summary>
    static readonly int kIdleStateHash = Animator.StringToHash("Idle");
    static readonly int kEjectTriggerHash = Animator.StringToHash("Eject");
    static readonly int kSplashTriggerHash = Animator.StringToHash("Splash");

    public override void OnInstantiate() {
      base.OnInstantiate();

      _gameObject = gameObject;
      _transform = transform;
      _visibility = ObstacleVisibility<Volcano>.I;

      _ejection.Init();
    }

    public override void OnPop() {
      _gameObject.SetActive(true);
    }

    public override void OnPush() {
      AnimatorUtility.PlayDefaults(_animator, kIdleStateHash);
      // Removes the registration only if one was added, so every Add to the shared registry is
      // matched by exactly one Remove.
      if (_isVisible) {
        _visibility.Remove(this);
        _isVisible = false;
      }
      _isVisibilityBeingChecked = false;
      _gameObject.SetActive(false);
    }

    public void Spawn(Vector2 point, int index, Action<int> onSplash, Action<int> onCollect) {
      // Spawn resets this state on each reuse because pooled instances keep their field values
      // from the previous use.
      _isAvailable = true;

      _index = index;
      _onSplash = onSplash;

      _transform.position = point;
      _ejection.Refresh(onCollect);

      // StartCoroutine needs an active GameObject, so Spawn must be called after OnPop has
      // activated the object.
      StartCoroutine(VisibilityCoroutine());
    }

    public void LockOn() {
      _isLockedOn = true;
    }

    public void Perform() {
      // Reports this volcano's spawn index to the owner before starting the splash animation.
      _onSplash.InvokeSafe(_index);
      _animator.SetTrigger(kSplashTriggerHash);
    }

    public void Eject() {
      _animator.SetTrigger(kEjectTriggerHash);
    }

    IEnumerator VisibilityCoroutine() {
      BaseRaceManager manager = BaseRaceManager.I;

      WunderCamera camera = manager.camera;
      WunderCameraAnchors cameraAnchors = camera.anchors;

      BaseVehicleController vehicle = manager.vehicle;
      Transform vehicleTransform = vehicle.transform;

      // Read once per spawn; the default of zero puts the near edge of the window at the vehicle's
      // own x position.
      float vehicleOffset = _preset.vehicleOffset;

      // Each spawn starts without a lock-on; only LockOn sets it again.
      _isLockedOn = false;
      _isVisibilityBeingChecked = true;

      while (_isVisibilityBeingChecked) {
        // Read every frame because the camera moves; the x of the right anchor is the far edge of
        // the window.
        float depth = cameraAnchors[WunderCamera.Anchor.Right].x;
        float vehicleX = vehicleTransform.position.x;
        // For example, with the vehicle at x 10, an offset of 0.5 and the right anchor at 14, the
        // volcano counts as visible for any x from 10.5 to 14, both ends included.
        bool isVisible = (_transform.position.x >= (vehicleX + vehicleOffset) &&
                          _transform.position.x <= depth);

        if (isVisible) {
          if (!_isVisible) {
            _visibility.Add(this);
            _isVisible = true;
          }
        }
        else if (_isVisible) {
          _visibility.Remove(this);
          _isVisible = false;
          _isVisibilityBeingChecked = false;
        }

        yield return null;
      }

      // Makes sure the volcano is not left registered if the loop ends while it is still marked
      // visible.
      if (_isVisible) {
        _visibility.Remove(this);
        _isVisible = false;
      }
    }

    #region INTERFACE
    public void OnPassTrigger(ObstaclePassTriggerState state) {}
    #endregion
  }
}
