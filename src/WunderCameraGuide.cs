/*
 * Drives the RectTransform that marks the guide area. Link must run before Fit: it stores the
 * master and encloser, caches the rect and registers the driven-properties tracker. Fit asks the
 * encloser for the bound matching the current screen aspect, computes a local focus point from the
 * master's focus mode, and applies both to the rect. The tracker is set up again on enable and
 * cleared on disable.
 */
using UnityEngine;

/// <summary>
/// Describes useful area that should preserve visible on every supported devices.
/// It will always overlap and honor it's bounds, while encloser aspect exeeds.
/// The area also can be larger, depending on area distribution.
/// </summary>
[ExecuteInEditMode]
[DisallowMultipleComponent]
[RequireComponent(typeof(RectTransform))]
public class WunderCameraGuide : MonoBehaviour
{
  [SerializeField, HideInInspector]
  private float _overridenAspect = -1f;

  /// <summary>
  /// Marks anchoredPosition, sizeDelta and pivot as driven by this component, so the inspector
  /// locks them while it is enabled.
  /// </summary>
  private DrivenRectTransformTracker _tracker;
  private RectTransform _rectTransform;

  private Transform _masterTransform;
  private WunderCamera _master;
  private WunderCameraEncloser _encloser;

  private WunderCameraInternal.Bound _bound;
  private bool _isLinked;

  /// <summary>
  /// The float cast avoids integer division: 1920 by 1080 gives 1.778 instead of 1.
  /// </summary>
  private float aspect { get { return (float)Screen.width / Screen.height; } }

  #region MonoBehaviour

  private void Awake()
  {
    AssureRectTransform();
    _overridenAspect = -1f;
  }

  private void OnEnable()
  {
    AssureRectTransform();
    ApplyTracker();
  }

  private void OnDisable() { _tracker.Clear(); }

  private void Reset() { AssureRectTransform(); }

  #endregion // MonoBehaviour
  // init two-part initialization to remove dependencies

  public void Link(WunderCamera master, WunderCameraEncloser encloser)
  {
    _master = master;
    _encloser = encloser;
    _masterTransform = master.transform;
    AssureRectTransform();
    ApplyTracker();
  }

  // to assure encloser is already initialized
  public void Fit()
  {
    // Depends on Link: _encloser and _master are only assigned there.
    _bound = _encloser.LerpBounds(aspect);
    var localPoint = UpdateFocusPoint();
    BoundHelper.ApplyBound(_rectTransform, _bound, localPoint);
  }

  private static void DebugTransform(Transform transform)
  {
    for (var t = transform; t != null; t = t.parent)
    {
    }
  }

  private Vector2 UpdateFocusPoint()
  {
    Vector2 scale;
    Vector2 point;
    // Local mode uses the master's local focus point with its lossy scale; any other mode converts
    // the world focus point into the master's local space, where scale is already undone, so it
    // uses one.
    switch (_master.focusPointMode)
    {
      case WunderCamera.FocusPointMode.Local:
        {
          scale = _masterTransform.lossyScale;
          point = _master.localFocusPoint;
          break;
        }
      default:
        {
          scale = Vector2.one;
          point = _masterTransform.InverseTransformPoint(_master.worldFocusPoint);
          break;
        }
    }

    var localPoint = _bound.SetLocalFocusPoint(point, scale);
    return localPoint;
  }

  private const DrivenTransformProperties kDrivenProperties =
    DrivenTransformProperties.AnchoredPosition | DrivenTransformProperties.SizeDelta |
    DrivenTransformProperties.Pivot;

  private void ApplyTracker()
  {
    // Clearing first lets both OnEnable and Link call this without an older registration left
    // behind.
    _tracker.Clear();
    _tracker.Add(this, _rectTransform, kDrivenProperties);
  }

  private void AssureRectTransform()
  {
    // Caches the rect once; the second check adds a RectTransform if none was found.
    if (null == _rectTransform)
    {
      _rectTransform = GetComponent<RectTransform>();
    }

    if (null == _rectTransform)
    {
      _rectTransform = gameObject.AddComponent<RectTransform>();
    }

    SetDefaultParams();
  }

  private void SetDefaultParams() { _rectTransform.sizeDelta = Vector2.one; }
}
