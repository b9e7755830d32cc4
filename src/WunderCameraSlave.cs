using UnityEngine;

/// <summary>
/// Orthographic camera only.
/// Describes how opaque content is visible.
/// Was designed to be fit over Encloser.
/// </summary>
[ExecuteInEditMode]
[DisallowMultipleComponent]
[RequireComponent(typeof(Camera))]
public class WunderCameraSlave : MonoBehaviour
{
  private WunderCamera _master;

  private Camera _camera;
  private Transform _cameraTransform;

  private RectTransform _guideTransform;

  private Matrix4x4 _matrix = Matrix4x4.identity;
  private readonly Vector3[] _fitBoxCorners = new Vector3[4];

  public Camera camera { get { return _camera; } }

  public Transform cameraTransform { get { return _cameraTransform; } }

  #region MonoBehaviour

  private void Awake() { CaptureComponents(); }

  /// <summary>
  /// The camera's enabled state mirrors this component's, so disabling the slave stops rendering.
  /// </summary>
  private void OnEnable() { _camera.enabled = true; }

  private void OnDisable() { _camera.enabled = false; }

  #endregion // MonoBehaviour

  public void Link(WunderCamera master, RectTransform guideTransform)
  {
    _master = master;
    _guideTransform = guideTransform;
    CaptureComponents();
  }

  // to assure others are initialized
  public void Fit()
  {
    var position = _guideTransform.position;
    var rotation = _guideTransform.rotation;
    var localScale = _guideTransform.lossyScale;
    _matrix.SetTRS(position, rotation, localScale);

    // corner positions of the box in the guide's local space
    _guideTransform.GetLocalCorners(_fitBoxCorners);

    // purpose is to align corners (this also includes rotation)
    var leftBottom = _matrix.MultiplyPoint3x4(_fitBoxCorners[0]);
    var rightTop = _matrix.MultiplyPoint3x4(_fitBoxCorners[2]);
    var bounds = new Bounds { min = leftBottom, max = rightTop };
    Fit(bounds);
  }

  public void Fit(Bounds bounds)
  {
    var height = bounds.size.y;
    var center = bounds.center;

    _cameraTransform.position = center;
    // Orthographic size is half the visible height; width follows from the screen aspect, e.g.
    // height 10 gives size 5.
    _camera.orthographicSize = height * 0.5f; // for vertical FOV
  }

  public void Fit(Rect rect)
  {
    _cameraTransform.position = rect.center;
    _camera.orthographicSize = rect.height * 0.5f; // for vertical FOV
  }

  private void CaptureComponents()
  {
    _camera = GetComponent<Camera>();
    _cameraTransform = _camera.transform;
  }
}
