/*
 * One ground plank. Spawn places it at its start point, rotates it about the z axis, stretches a
 * random preset sprite and a box collider to its length, and turns on its rain glow. Its start and
 * end points are kept so the generator can look planks up by x.
 */
using UnityEngine;
using DALRITRO.Utilities;

public class SWR_SurfacePlank : MonoBehaviour
{
    private const int kColliderPointsCount = 4;
    private const float kColliderDepth = 0.25f;

    private static readonly Vector3 kForward = Vector3.forward;

    [SerializeField]
    private SpriteRenderer _sprite = null;

    [SerializeField]
    private SlaveRainGlow _rainGlow = null;

    [SerializeField]
    private SWR_SurfacePlankPreset _preset = null;

    [SerializeField]
    private BoxCollider2D _collider = null;

    private Transform _transform = null;

    public Vector2 _start = Vector2.zero;
    public Vector2 _end = Vector2.zero;

    public Vector2 start
    {
        get
        {
            return _start;
        }
    }

    public Vector2 end
    {
        get
        {
            return _end;
        }
    }

    private void Awake()
    {
        // Spawn uses this cached transform, so it relies on Awake having run.
        _transform = transform;

        _rainGlow.Init();
    }

    public void Spawn
    (
        Vector2 startPoint,
        Vector2 endPoint,
        float angle,
        float length
    )
    {
        _start = startPoint;
        _end = endPoint;

        Quaternion rotation = Quaternion.AngleAxis(angle, kForward);
        _transform.SetPositionAndRotation(startPoint, rotation);

        _sprite.sprite = _preset.sprite;
        SpriteRendererUtility.SetWidth(_sprite, length);
        // The ground the wheels meet: the plank's length, kColliderDepth deep under its top.
        _collider.size = new Vector2(length, kColliderDepth);
        // Example: length 2 gives size (2, 0.25) and offset (1, -0.125), so the box spans local x
        // 0 to 2 and y -0.25 to 0 from the start point.
        _collider.offset = new Vector2(length * 0.5f, -kColliderDepth * 0.5f);

        _rainGlow.state = true;
        _rainGlow.length = length;
    }

    public void SetRainState(bool state)
    {
        _rainGlow.SetRainState(state);
    }
}
