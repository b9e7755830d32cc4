/*
 * Each frame after all updates, fits an orthographic camera to the target's bounds and renders it
 * once with a replacement shader.
 */
using UnityEngine;

public class OcclusionCamera : MonoBehaviour
{
    private const string kReplacementTag = "RenderType";

    [SerializeField]
    private Camera      _camera;

    [SerializeField]
    private Shader      _shader;

    [SerializeField]
    private Renderer      _target;

    private void LateUpdate()
    {
        Bounds      bounds   = _target.bounds;
        var         size     = (Vector3)bounds.size;
        float       size1    = Mathf.Max(size.x, size.y);

        // Half the larger of width and height, since orthographic size is half the view height;
        // for example, bounds of 4 by 2 give a size of 2.
        _camera.orthographicSize    = size1 * 0.5f;

        // Each object is drawn with the subshader whose RenderType tag matches the object's own
        // tag.
        _camera.RenderWithShader(_shader, kReplacementTag);
    }
}
