/*
 * Holds the bounds of the area that must always fit on screen, on a RectTransform anchored at a
 * single point with a unit sizeDelta. Link stores the master, slave and guide references.
 * LerpBounds returns the bound for a given screen aspect, choosing or blending between the narrow,
 * wide and ultra bounds. On destroy the rect gets a zero bound.
 */
using UnityEngine;

/// <summary>
/// Describes enclosed area that must always fit in WunderRectangle screen.
/// The area may be larger, while aspect exceeds boundaries.
/// The area will not be smaller, to guarantee content accessibility.
/// </summary>
[ExecuteInEditMode]
[DisallowMultipleComponent]
[RequireComponent(typeof(RectTransform))]
public class WunderCameraEncloser : MonoBehaviour, IPreAwake
{
  [SerializeField, HideInInspector]
  private WunderCamera _master;

  [SerializeField, HideInInspector]
  private WunderCameraSlave _slave;

  [SerializeField, HideInInspector]
  private WunderCameraGuide _guide;

  [SerializeField]
  public WunderCameraBounds bounds = WunderCameraInternal.Defaults.defaultBounds;

  private RectTransform _rectTransform;

  public void PreAwake() { AssureRectTransform(); }

  public void Link(WunderCamera master, WunderCameraSlave slave, WunderCameraGuide guide)
  {
    _master = master;
    _slave = slave;
    _guide = guide;
  }

  public void SetBounds(WunderCameraBounds bounds) { this.bounds = bounds; }

  public WunderCameraInternal.Bound LerpBounds(float aspect)
  {
    var group = bounds.boundGroup;
    var w = group.wide.aspect;
    // An exact match returns the wide bound directly, with no interpolation.
    if (aspect == w)
    {
      return group.wide;
    }

    // Aspects below wide blend narrow to wide, and aspects above blend wide to ultra. With wide at
    // 16:9 (1.778), a 4:3 screen (1.333) uses narrow to wide and a 21:9 screen (2.333) uses wide
    // to ultra; Bound.Lerp turns the aspect into the blend.
    var from = aspect < w ? group.narrow : group.wide;
    var to = aspect < w ? group.wide : group.ultra;
    return WunderCameraInternal.Bound.Lerp(from, to, aspect);
  }

  #region MonoBehaviour

  private void Awake() { AssureRectTransform(); }

  private void Reset()
  {
    AssureRectTransform();
    bounds.Reset();
  }

  private void OnDestroy() { BoundHelper.ApplyBound(_rectTransform, WunderCameraInternal.Bound.zero); }

  #endregion // MonoBehaviour

  private void AssureRectTransform()
  {
    _rectTransform = GetComponent<RectTransform>();
    SetDefaultParams();
  }

  private void SetDefaultParams()
  {
    // Runs on every Awake, Reset and PreAwake, overwriting any anchors or sizeDelta edited in the
    // inspector.
    _rectTransform.anchorMin = _rectTransform.anchorMax = WunderCameraInternal.Defaults.half2;
    _rectTransform.sizeDelta = Vector2.one;
  }
}
