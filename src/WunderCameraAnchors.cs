/*
 * Gives the world positions of the camera view's corners, edge midpoints and center, plus their
 * world Rect. UpdateAnchors converts the viewport corners (0,0) and (1,1) to world space and
 * derives everything else from them. WunderCamera calls Link once and Refresh each frame, so
 * values track the camera's movement. Convert gives the viewport point for an anchor, and
 * GetWorldPoint and GetViewportPoint convert single points either way.
 */
using UnityEngine;

[ExecuteInEditMode]
[DisallowMultipleComponent]
[RequireComponent(typeof(Camera))]
public class WunderCameraAnchors : MonoBehaviour 
{
    #region Fields

    /// <summary>
    /// Built from Vector2, so z is 0; viewport z is the distance from the camera, so the corners
    /// are taken at zero depth.
    /// </summary>
    private static readonly Vector3 kViewportMinPoint = Vector2.zero;
    private static readonly Vector3 kViewportMaxPoint = Vector2.one;

    private WunderCamera _master;
    private Camera _camera;

    private Vector3 _minPoint;
    private Vector3 _midPoint;
    private Vector3 _maxPoint;
	private Rect _rect;

    #endregion

    #region Properties

    /// <summary>
    /// Mixes x and y from the min, mid and max points. For example, Left uses min x and mid y, and
    /// any value not listed, such as COUNT, falls back to the center.
    /// </summary>
    public Vector3 this[WunderCamera.Anchor anchor]
    {
        get
        {
            switch (anchor)
            {
                case WunderCamera.Anchor.Bottom:      return new Vector3(_midPoint.x, _minPoint.y);
                case WunderCamera.Anchor.BottomLeft:  return _minPoint;
                case WunderCamera.Anchor.BottomRight: return new Vector3(_maxPoint.x, _minPoint.y);
                case WunderCamera.Anchor.Center:      return _midPoint;
                case WunderCamera.Anchor.Left:        return new Vector3(_minPoint.x, _midPoint.y);
                case WunderCamera.Anchor.Right:       return new Vector3(_maxPoint.x, _midPoint.y);
                case WunderCamera.Anchor.Top:         return new Vector3(_midPoint.x, _maxPoint.y);
                case WunderCamera.Anchor.TopLeft:     return new Vector3(_minPoint.x, _maxPoint.y);
                case WunderCamera.Anchor.TopRight:    return _maxPoint;
                default:                              return _midPoint;
            }
        }
    }

	public Rect rect
	{
		get { return _rect; }
	}

    #endregion

    #region Methods

    private void Awake()
    {
        CaptureComponents();
    }
	
	private void Start () 
	{
	}

    public void Link(WunderCamera master)
    {
        _master = master;

        // Captured again here because Link can run before this component's Awake, for example from
        // the master's Reset in the editor.
        CaptureComponents();

        Refresh();
    }

    public void Refresh()
    {
        // While the component is disabled the points keep their last values.
        if (!enabled)
        {
            return;
        }

        UpdateAnchors();
    }

    /// <summary>
    /// Same mapping as the indexer, but in viewport units; each Vector2 becomes a Vector3 with z =
    /// 0.
    /// </summary>
    public static Vector3 Convert(WunderCamera.Anchor anchor)
    {
        switch (anchor)
        {
            case WunderCamera.Anchor.Bottom:      return new Vector2(0.5f, 0f);
            case WunderCamera.Anchor.BottomLeft:  return new Vector2(0f,   0f);
            case WunderCamera.Anchor.BottomRight: return new Vector2(1f,   0f);
            case WunderCamera.Anchor.Center:      return new Vector2(0.5f, 0.5f);
            case WunderCamera.Anchor.Left:        return new Vector2(0f,   0.5f);
            case WunderCamera.Anchor.Right:       return new Vector2(1f,   0.5f);
            case WunderCamera.Anchor.Top:         return new Vector2(0.5f, 1f);
            case WunderCamera.Anchor.TopLeft:     return new Vector2(0f,   1f);
            case WunderCamera.Anchor.TopRight:    return new Vector2(1f,   1f);
            default:                              return new Vector2(0.5f, 0.5f);
        }
    }

    public Vector3 GetWorldPoint(Vector3 viewportPoint)
    {
        return _camera.ViewportToWorldPoint(viewportPoint);
    }

    public Vector3 GetViewportPoint(Vector3 worldPoint)
    {
        return _camera.WorldToViewportPoint(worldPoint);
    }

    private void CaptureComponents()
    {
        _camera = GetComponent<Camera>();
    }

    private void UpdateAnchors()
    {
        _minPoint = _camera.ViewportToWorldPoint(kViewportMinPoint);
        _maxPoint = _camera.ViewportToWorldPoint(kViewportMaxPoint);
        // Example: corners (-5,-3) and (5,3) give a midpoint of (0,0).
        _midPoint = (_minPoint + _maxPoint) * 0.5f;
		// Each edge setter keeps the opposite edge, so setting the four from a zero Rect yields x
		// -5 to 5 and y -3 to 3 in the example above.
		_rect = new Rect
		{
			xMin = _minPoint.x,
			xMax = _maxPoint.x,
			yMin = _minPoint.y,
			yMax = _maxPoint.y
		};
    }

    #endregion
}
