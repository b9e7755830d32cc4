/*
 * Defines a post-processing effect that offsets colour channels along a chosen direction.
 * ChromaticShift holds the volume-blended settings, and ChromaticShiftRenderer draws one
 * fullscreen pass from them. Each frame the renderer selects the fast or full shader variant and
 * passes the scaled intensity, the normalized direction and a spectral lookup texture. When no
 * lookup texture is assigned, it builds a three-pixel red, green and blue strip once, and Release
 * destroys that strip.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace PostProcessing
{
    [Serializable]
    [PostProcess(typeof(ChromaticShiftRenderer), PostProcessEvent.BeforeStack, "SummerCatchers/Chromatic Shift")]
    public sealed class ChromaticShift : PostProcessEffectSettings
    {
        [Tooltip("Shift the hue of chromatic aberrations.")]
        public TextureParameter spectralLut = new TextureParameter {value = null};

        [Range(0f, 1f), Tooltip("Amount of tangential distortion.")]
        public FloatParameter intensity = new FloatParameter {value = 0f};

        [SerializeField]
        [Tooltip("Direction of the shift.")]
        public Normal2Parameter direction = new Normal2Parameter { value = new Vector2(1f, 1f) };

        [Tooltip("Boost performances by lowering the effect quality. This settings is meant to be used on mobile and other low-end platforms but can also provide a nice performance boost on desktops and consoles.")]
        public BoolParameter fastMode = new BoolParameter {value = false};

        /// <summary>
        /// An intensity of 0 turns the effect off entirely, so no pass is rendered.
        /// </summary>
        public override bool IsEnabledAndSupported(PostProcessRenderContext context)
        {
            return enabled.value
                && intensity.value > 0f;
        }

        [Serializable]
        public class Normal2Parameter : ParameterOverride<Vector2>
        {
            /// <summary>
            /// Slerp blends the angle rather than the straight line between the vectors. For
            /// example, (1,0) to (0,1) at t=0.5 gives about (0.707,0.707) instead of (0.5,0.5). The
            /// Vector3 result converts back to Vector2 by dropping z.
            /// </summary>
            public override void Interp(Vector2 from, Vector2 to, float t)
            {
                value = Vector3.Slerp(from, to, t);
            }

            /// <summary>
            /// Lets the parameter be passed where a Vector3 or Vector4 is expected; the extra
            /// components are zero.
            /// </summary>
            public static implicit operator Vector3(Normal2Parameter prop) => prop.value;
            public static implicit operator Vector4(Normal2Parameter prop) => prop.value;
        }
    }

    public sealed class ChromaticShiftRenderer : PostProcessEffectRenderer<ChromaticShift>
    {
        public override void Init()
        {
            base.Init();
            // The shader is looked up by name, so it has to be available at runtime under exactly
            // this name.
            m_Shader = Shader.Find("Hidden/SummerCatchers/PostProcessing/ChromaticShift");
        }

        public override void Render(PostProcessRenderContext context)
        {
            var sheet = context.propertySheets.Get(m_Shader);
            // Clearing first ensures that only one of the two variant keywords is enabled each
            // frame.
            sheet.ClearKeywords();
            sheet.EnableKeyword(settings.fastMode.value ? "CHROMATIC_SHIFT_LOW" : "CHROMATIC_SHIFT");

            // Intensity is scaled by 0.05, so the slider maximum of 1 sends an amount of 0.05.
            sheet.properties.SetFloat(kChromaticShiftAmountPropID, settings.intensity * 0.05f);
            // Normalizing means only the direction counts; the default (1,1) becomes about
            // (0.707,0.707).
            sheet.properties.SetVector(kChromaticShiftDirectionPropID, settings.direction.value.normalized);


            Texture tex = settings.spectralLut.value;
            if (tex == null)
            {
                // The fallback strip is built once and reused until Release.
                if (m_InternalSpectralLut == null)
                {
                    // The strip is 3x1, and bilinear filtering with clamping blends red to green
                    // to blue between the pixel centres. DontSave keeps it out of saved scenes.
                    m_InternalSpectralLut = new Texture2D(3, 1, TextureFormat.RGB24, false)
                    {
                        name = "Chromatic Shift Spectrum Lookup",
                        filterMode = FilterMode.Bilinear,
                        wrapMode = TextureWrapMode.Clamp,
                        anisoLevel = 0,
                        hideFlags = HideFlags.DontSave
                    };

                    m_InternalSpectralLut.SetPixels(new[]
                    {
                        new Color(1f, 0f, 0f),
                        new Color(0f, 1f, 0f),
                        new Color(0f, 0f, 1f)
                    });

                    m_InternalSpectralLut.Apply();
                }

                tex = m_InternalSpectralLut;
            }

            sheet.properties.SetTexture(kChromaticShiftSpectralLutPropID, tex);
            RuntimeUtilities.BlitFullscreenTriangle(
                context.command, context.source, context.destination,
                sheet, 0
            );
        }

        public override void Release()
        {
            // Nulling the field lets a later Render rebuild the strip if it is needed again.
            RuntimeUtilities.Destroy(m_InternalSpectralLut);
            m_InternalSpectralLut = null;
        }

        // Internal spectrum strip in case the user hasn't set one
        Shader m_Shader;
        Texture2D m_InternalSpectralLut;

        // Private property handles
        static readonly int kChromaticShiftAmountPropID = Shader.PropertyToID("_ChromaticShift_Amount");
        static readonly int kChromaticShiftDirectionPropID = Shader.PropertyToID("_ChromaticShift_Direction");
        static readonly int kChromaticShiftSpectralLutPropID = Shader.PropertyToID("_ChromaticShift_SpectralLut");
    }
}
