/*
 * Sets up a tiny mesh object that carries a distortion effect. On Awake it configures the
 * MeshRenderer with light probes, reflection probes, shadows and motion vectors off and with the
 * serialized material. It then gives the MeshFilter a freshly built single-triangle mesh and
 * passes the renderer and the serialized distortion mode to the ExposedDistortionEffectController.
 * ExecuteInEditMode makes the same setup run in the editor.
 */
using UnityEngine;
using UnityEngine.Rendering;
using EffectManagerDependent;
using DALRITRO;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter)
    , typeof(MeshRenderer)
    , typeof(ExposedDistortionEffectController))]
public class GrabPassHelper : MeshRendererExposer
{
    /// <summary>
    /// Coordinate of the triangle's corners in local units; at 0.001 the triangle spans 0.001 by
    /// 0.001, so it covers almost no area.
    /// </summary>
    private const float kVertexOffset = 0.001f;

    [SerializeField]
    private Material _material;

    [SerializeField]
    private DistortionModeStableEnum _distortionMode;

    private void Awake()
    {
        // InitRenderer must come before InitDistortionController, which hands _renderer to the
        // controller and would hand over an unset value otherwise.
        InitRenderer();
        InitMeshFilter();
        InitDistortionController();
        InitSortingOrder();
    }

    private void InitRenderer()
    {
        _renderer = GetComponent<MeshRenderer>();
        if (_renderer == null)
        {
            _renderer = gameObject.AddComponent<MeshRenderer>();
        }
        //default settings for MeshRenderer
        _renderer.lightProbeUsage = LightProbeUsage.Off;
        _renderer.reflectionProbeUsage = ReflectionProbeUsage.Off;
        _renderer.shadowCastingMode = ShadowCastingMode.Off;
        _renderer.receiveShadows = false;
        _renderer.motionVectorGenerationMode = MotionVectorGenerationMode.ForceNoMotion;
        _renderer.material = _material;
    }

    private void InitMeshFilter()
    {
        var filter = GetComponent<MeshFilter>();
        if (filter == null)
        {
            filter = gameObject.AddComponent<MeshFilter>();
        }
        // Each call assigns a newly created mesh, so every Awake builds its own.
        filter.mesh = CreateMesh();
    }

    private void InitDistortionController()
    {
        var distortionController = GetComponent<ExposedDistortionEffectController>();
        if (distortionController == null)
        {
            distortionController = gameObject.AddComponent<ExposedDistortionEffectController>();
        }
        distortionController.renderer = _renderer;
        distortionController.distortionMode = _distortionMode;
    }

    private Mesh CreateMesh()
    {
        var mesh = new Mesh();
        mesh.vertices = new Vector3[3]
        {
            new Vector3(-kVertexOffset, 0f, 0f),
            new Vector3(kVertexOffset, 0f, 0f),
            new Vector3(kVertexOffset, kVertexOffset, 0f)
        };
        // Only positions and one triangle are set; the mesh gets no normals, UVs or colors.
        mesh.triangles = new int[3] { 0, 1, 2 };
        return mesh;
    }
}
