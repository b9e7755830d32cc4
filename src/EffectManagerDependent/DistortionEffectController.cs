/*
 * Copies the inspector-set renderer and distortion mode into the base class fields in Awake, which
 * runs before the base class's Start reads them.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace EffectManagerDependent
{
    public class DistortionEffectController : BaseDistortionEffectController
    {
        [SerializeField]
        protected DistortionModeStableEnum _distortionMode;
        [SerializeField]
        protected Renderer _renderer;

        private void Awake()
        {
            m_renderer = _renderer;
            m_distortionMode = _distortionMode;
        }
    }
}
