using UnityEngine;

public class VerticalFogHelper : MonoBehaviour
{
    /// <summary>
    /// Resolved once, so each frame's SetFloat skips the string lookup.
    /// </summary>
    private static readonly int kOffsetPropID = Shader.PropertyToID("_Offset");

    [SerializeField]
    private Material _material = default;

    private Transform _transform = default;

    private void Awake()
    {
        _transform = transform;
    }

    /// <summary>
    /// Runs after every Update, so the shader offset uses this object's final world height for the
    /// frame.
    /// </summary>
    private void LateUpdate()
    {
        var offset = _transform.position.y;
        _material.SetFloat(kOffsetPropID, offset);
    }
}
