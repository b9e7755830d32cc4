/*
 * Static helpers for the WunderCamera setup: named aspect ratios with a truncation-based lookup, a
 * builder that assembles the camera hierarchy, and DOTween extensions for zoom, focus point,
 * bounds and follower smoothing. The builder creates root, encloser, guide and slave objects,
 * parents them under the root and adds the matching components. Each tween wraps a getter and
 * setter pair, so it writes through the camera's properties on every update.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public static class WunderCameraHelper
{
  [System.Serializable]
  public class TriggerLevelStableEnum : StableEnum<TriggerLevel>
  {
    public static implicit operator TriggerLevelStableEnum(TriggerLevel value)
    {
      return new TriggerLevelStableEnum { _value = value };
    }
  }

  public enum TriggerLevel
  {
    Lowest,
    NonePartly,
    IfNotCrashed,
    Highest
  }

  /// <summary>
  /// Shared custom plugins for DOTween.To; _boundsPlugin interpolates whole WunderCameraBounds
  /// values in DoMorphBounds.
  /// </summary>
  private static WunderCameraInternal.BoundGroupPlugin _boundGroupPlugin = new WunderCameraInternal.BoundGroupPlugin();
  private static WunderCameraInternal.BoundsPlugin _boundsPlugin = new WunderCameraInternal.BoundsPlugin();

  #region AR

  /// <summary>
  /// 21:9 is a literal rounded value; times 100 and truncated it gives 233, like the exact ratio
  /// would.
  /// </summary>
  public const float aspect21by9 = 2.3333333f;
  public const float aspect16by9 = (float)16 / 9;
  public const float aspect16by10 = (float)16 / 10;
  public const float aspect25by16 = (float)25 / 16;
  public const float aspect3by2 = (float)3 / 2;
  public const float aspect4by3 = (float)4 / 3;
  public const float aspect5by4 = (float)5 / 4;
  public const float aspect1by1 = 1f;

  // helps with float point errors (ex: 4/3, 5/4, etc)
  private const int aspect21by9Int100 = (int)(aspect21by9 * 100);
  /// <summary>
  /// Truncated keys: 21:9 gives 233, 16:9 177, 16:10 160, 25:16 156, 3:2 150, 4:3 133, 5:4 125, 1:1
  /// 100. A new ratio with a key equal to an existing one would be a duplicate case label and not
  /// compile.
  /// </summary>
  private const int aspect16by9Int100 = (int)(aspect16by9 * 100);
  private const int aspect16by10Int100 = (int)(aspect16by10 * 100);
  private const int aspect25by16Int100 = (int)(aspect25by16 * 100);
  private const int aspect3by2Int100 = (int)(aspect3by2 * 100);
  private const int aspect4by3Int100 = (int)(aspect4by3 * 100);
  private const int aspect5by4Int100 = (int)(aspect5by4 * 100);
  private const int aspect1by1Int100 = (int)(aspect1by1 * 100);

  public static float GetCommonAspectRatio(float aspect)
  {
    // Truncation, not rounding: 1366 by 768 is 1.7786, key 177, so exactly 16/9 is returned;
    // 1.7699 gives 176 and comes back unchanged.
    var intAspect = (int)(aspect * 100);
    switch (intAspect)
    {
      case aspect21by9Int100: return aspect21by9;
      case aspect16by9Int100: return aspect16by9;
      case aspect16by10Int100: return aspect16by10;
      case aspect25by16Int100: return aspect25by16;
      case aspect3by2Int100: return aspect3by2;
      case aspect4by3Int100: return aspect4by3;
      case aspect5by4Int100: return aspect5by4;
      case aspect1by1Int100: return aspect1by1;
      default: return aspect;
    }
  }

  public enum AspectRatioName
  {
    Aspect21by9,
    Aspect16by9,
    Aspect16by10,
    Aspect25by16,
    Aspect3by2,
    Aspect4by3,
    Aspect5by4,
    Aspect1by1,
    AspectUncommon
  }

  /// <summary>
  /// Uses the same truncated keys as GetCommonAspectRatio; any other value is AspectUncommon.
  /// </summary>
  public static AspectRatioName GetCommonAspectRatioName(float aspect)
  {
    var intAspect = (int)(aspect * 100);
    switch (intAspect)
    {
      case aspect21by9Int100: return AspectRatioName.Aspect21by9;
      case aspect16by9Int100: return AspectRatioName.Aspect16by9;
      case aspect16by10Int100: return AspectRatioName.Aspect16by10;
      case aspect25by16Int100: return AspectRatioName.Aspect25by16;
      case aspect3by2Int100: return AspectRatioName.Aspect3by2;
      case aspect4by3Int100: return AspectRatioName.Aspect4by3;
      case aspect5by4Int100: return AspectRatioName.Aspect5by4;
      case aspect1by1Int100: return AspectRatioName.Aspect1by1;
      default: return AspectRatioName.AspectUncommon;
    }
  }

  #endregion // Aspect Ratios

  #region Init

  private const string kWunderCameraName = "WunderCamera";
  private const string kWunderEncloserName = "Encloser";
  private const string kWunderGuideName = "Guide";
  private const string kWunderSlaveName = "Slave";

  /// <summary>
  /// A given camera is reused: its GameObject becomes the slave and is renamed and reparented.
  /// Without one, a new object with a Camera is created.
  /// </summary>
  public static GameObject CreateWunderCamera(Camera existingCamera = null)
  {
    // container camera root
    var cameraRoot = new GameObject();
    // encloser for setting borders
    var encloser = new GameObject();
    // guide = safe area "Cutout"
    var guide = new GameObject();
    // camera is the base component
    GameObject slave;
    if (null != existingCamera)
    {
      slave = existingCamera.gameObject;
    }
    else
    {
      slave = new GameObject();
      slave.AddComponent<Camera>();
    }

    cameraRoot.name = kWunderCameraName;
    encloser.name = kWunderEncloserName;
    guide.name = kWunderGuideName;
    slave.name = kWunderSlaveName;

    var cameraTransform = cameraRoot.transform;

    // The new root sits at the origin, so children keep their world positions and their local
    // positions equal them.
    encloser.transform.SetParent(cameraTransform);
    guide.transform.SetParent(cameraTransform);
    slave.transform.SetParent(cameraTransform);

    encloser.AddComponent<WunderCameraEncloser>();
    guide.AddComponent<WunderCameraGuide>();
    slave.AddComponent<WunderCameraSlave>();
    slave.AddComponent<WunderCameraAnchors>();
    cameraRoot.AddComponent<WunderCamera>();

    // Unity throws if the "WunderCamera" tag is not defined in the project's tag settings.
    cameraRoot.tag = kWunderCameraName;
    SetDefaultSlaveCameraParameters(slave, existingCamera != null);

    return cameraRoot;
  }

  /// <summary>
  /// onlyMajor is true for a reused camera: only rendering path, orthographic mode and tag are
  /// forced, and its size, clip planes and background stay as they were.
  /// </summary>
  private static void SetDefaultSlaveCameraParameters(GameObject slave, bool onlyMajor)
  {
    var cameraComponent = slave.GetComponent<Camera>();

    cameraComponent.renderingPath = RenderingPath.Forward;

    cameraComponent.orthographic = true;

    // if not exists enabled
    if (!onlyMajor)
    {
      cameraComponent.orthographicSize = 1f;
      // An orthographic camera with clip planes from -10 to 10 also renders objects up to 10 units
      // behind its position.
      cameraComponent.nearClipPlane = -10;
      cameraComponent.farClipPlane = 10;
      cameraComponent.clearFlags = CameraClearFlags.SolidColor;
      cameraComponent.backgroundColor = new Color32(0, 255, 152, 255);
    }

    // The MainCamera tag lets Camera.main find this camera.
    cameraComponent.tag = "MainCamera";
  }

  #endregion // Init

  #region Constants
  public const float kInitialRelativeZoom = 1f;
  #endregion // Constants

  #region Tween methods

  public static Tweener DoZoom(this WunderCamera camera, float endValue, float duration)
  {
    return DOTween.To(() => camera.zoom, x => camera.zoom = x, endValue, duration);
  }

  public class RelativeZoomTweenHolder
  {
    private float _endZoom;
    private float _localZoom;
    private Tween _tween;

    public float endZoom { get { return _endZoom; } }

    public float localZoom { get { return _localZoom; } }

    public Tween tween { get { return _tween; } }

    /// <summary>
    /// Tweens a factor from 1 to endValue and multiplies camera.zoom by the ratio of each new
    /// factor to the previous one, so other zoom changes made during the tween are kept. From zoom
    /// 2 with endValue 1.5, x = 1.25 gives 2.5 and the end gives 3; if zoom is set to 4 at x =
    /// 1.25, the end gives 4 × 1.2 = 4.8.
    /// </summary>
    public void Run(WunderCamera camera, float endValue, float duration, float delay = 0f)
    {
      _endZoom = endValue;
      _localZoom = kInitialRelativeZoom;

      _tween = DOTween.To(() => _localZoom, x =>
      {
        camera.zoom *= x / _localZoom;
        _localZoom = x;
      }, endValue, duration).SetDelay(delay);
    }
  }

  public static RelativeZoomTweenHolder DoRelativeZoom(this WunderCamera camera, float endValue,
    float duration, float delay = 0f)
  {
    var relativeTween = new RelativeZoomTweenHolder();
    relativeTween.Run(camera, endValue, duration, delay);
    return relativeTween;
  }

  public static Tweener DoMoveLocalFocus(this WunderCamera camera, Vector2 endValue, float duration)
  {
    return DOTween.To(
      () => camera.localFocusPoint,
      x => camera.localFocusPoint = x,
      endValue, duration);
  }

  /// <summary>
  /// The target's position is read once here, so later movement of the target is not followed.
  /// </summary>
  public static Tweener DoMoveLocalFocus(this WunderCamera camera, Transform target, float duration)
  {
    var point = target.position;
    var endValue = (Vector2)camera.transform.InverseTransformPoint(point);
    return camera.DoMoveLocalFocus(endValue, duration);
  }

  public static Tweener DoMoveWorldFocus(this WunderCamera camera, Vector2 endValue, float duration)
  {
    return DOTween.To(
      () => camera.worldFocusPoint,
      x => camera.worldFocusPoint = x,
      endValue, duration);
  }

  public static Tweener DoMoveWorldFocus(this WunderCamera camera, Transform target, float duration)
  {
    var endValue = (Vector2)target.position;
    return camera.DoMoveWorldFocus(endValue, duration);
  }

  /// <summary>
  /// The setter ignores the tweened value and reads the target's current position each step, so the
  /// focus tracks a moving target for the whole duration.
  /// </summary>
  public static Tweener DoUpdateLocalFocus(this WunderCamera camera, Transform target, float duration)
  {
    var endValue = (Vector2)camera.transform.InverseTransformPoint(target.position);
    return DOTween.To(
      () => camera.localFocusPoint,
      x => camera.localFocusPoint = camera.transform.InverseTransformPoint(target.position),
      endValue, duration);
  }

  public static Tweener DoUpdateWorldFocus(this WunderCamera camera, Transform target, float duration)
  {
    var endValue = (Vector2)target.position;
    return DOTween.To(
      () => camera.worldFocusPoint,
      x => camera.worldFocusPoint = target.position,
      endValue, duration);
  }

  /// <summary>
  /// Reads through boundsRef and writes through bounds, with the bounds plugin blending every bound
  /// in the group.
  /// </summary>
  public static Tweener DoMorphBounds(this WunderCamera camera, WunderCameraBounds bounds, float duration)
  {
    return DOTween.To(_boundsPlugin, () => camera.boundsRef, x => camera.bounds = x, bounds, duration);
  }

  public static Tweener DoSmooth(this WunderCameraExtra.WunderCameraFollower follower, Vector2 endValue, float duration)
  {
    return DOTween.To(() => follower.smooth, x => follower.smooth = x, endValue, duration);
  }

  /// <summary>
  /// A null holder is ignored, so it is fine to call before any Run.
  /// </summary>
  public static void KillSafe(this WunderCameraHelper.RelativeZoomTweenHolder holder)
  {
    if (holder != null)
    {
      TweenUtility.KillSafe(holder.tween, false);
    }
  }
  #endregion // Tween methods
}
