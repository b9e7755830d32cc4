/*
 * Camera post-process hook that blits each rendered frame to the destination through the
 * serialized effect's material.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class LightweightPostEffectController : MonoBehaviour
{
    [SerializeField]
    protected LightweightPostEffects.BaseLightweightPostEffect _effect;

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        RenderInEditor(source, destination);
    }

    void RenderInBuild(RenderTexture source, RenderTexture destination)
    {
        var material = _effect.material;
        Graphics.Blit(source, destination, material);
    }

    /// <summary>
    /// Falls back to a plain copy when _effect or its material is null, so the destination still
    /// receives the frame instead of being left unwritten.
    /// </summary>
    void RenderInEditor(RenderTexture source, RenderTexture destination)
    {
        Material material = null;
        if (_effect != null)
        {
            material = _effect.material;
        }

        if (material != null)
        {
            Graphics.Blit(source, destination, material);
        }
        else
        {
            Graphics.Blit(source, destination);
        }
    }
}
