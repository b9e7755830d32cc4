/*
 * Every frame, and in edit mode too because of ExecuteInEditMode, copies the top Y of the water
 * renderer's world-space bounds into the material's fade-bottom shader property.
 */
using UnityEngine;

namespace DALRITRO.BeachScreen
{
[ExecuteInEditMode]
public class BeachScreenFogHelper : MonoBehaviour
{
    static readonly int kFadeBottomLevelPropID
        = Shader.PropertyToID("_FadeBottomLevel");

    [SerializeField]
    Material _material;

    [SerializeField]
    Renderer _water;



    float waterLevel
    {
        get
        {
            return _water.bounds.max.y;
        }
    }



    void Awake()
    {
        SetWaterLevel();
    }

    void LateUpdate()
    {
        SetWaterLevel();
    }

    /// <summary>
    /// Awake sets the value once at load, and LateUpdate repeats it after other updates so that a
    /// moved or resized water renderer is picked up.
    /// </summary>
    void SetWaterLevel()
    {
        var level = waterLevel;

        _material.SetFloat(kFadeBottomLevelPropID, level);
    }
}
}
