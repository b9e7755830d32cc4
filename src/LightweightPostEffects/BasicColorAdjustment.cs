/*
 * Color adjustment post effect that feeds saturation, brightness and contrast into a hidden shader
 * looked up by name.
 */
using System;
using UnityEngine;


namespace LightweightPostEffects
{
    [CreateAssetMenu(menuName  = "ScriptableObjects/LightweightPostEffects/BasicColorAdjustment",
                     fileName  = "BasicColorAdjustment")]
    public class BasicColorAdjustment : BaseLightweightPostEffect
    {
        private const string kShaderName = "Hidden/SummerCatchers/LightweightPostEffects/BasicColorAdjustment";
        
        
        /// <summary>
        /// Property IDs are resolved once for the type, so each SetFloat call skips a string
        /// lookup.
        /// </summary>
        private static readonly int kSaturationID = Shader.PropertyToID("_Saturation");
        private static readonly int kBrightnessID = Shader.PropertyToID("_Brightness");
        private static readonly int kContrastID   = Shader.PropertyToID("_Contrast");
        
        
        /// <summary>
        /// The inspector slider keeps each serialized value between -1 and 1; the public runtime
        /// fields below have no such limit.
        /// </summary>
        [SerializeField, Range(-1.0f, 1.0f)]
        private float _saturation;
        [SerializeField, Range(-1.0f, 1.0f)]
        private float _brightness;
        [SerializeField, Range(-1.0f, 1.0f)]
        private float _contrast;
        
        /// <summary>
        /// Runtime copies filled by CopySerialized. Changing them leaves the asset's serialized
        /// values untouched, and the material only picks them up when ApplyMaterial runs again.
        /// </summary>
        [NonSerialized] public float saturation;
        [NonSerialized] public float brightness;
        [NonSerialized] public float contrast;
        
        
        protected override Shader shader { get { return Shader.Find(kShaderName); } }


        protected override void CopySerialized()
        {
            saturation = _saturation;
            brightness = _brightness;
            contrast   = _contrast;
        }
        
        
        protected override void ApplyMaterial()
        {
            material.SetFloat(kSaturationID, saturation);
            material.SetFloat(kBrightnessID, brightness);
            material.SetFloat(kContrastID,   contrast);
        }
    }
}
