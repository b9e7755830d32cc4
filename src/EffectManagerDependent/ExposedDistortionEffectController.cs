/*
 * Lets other code set the base controller's renderer and distortion mode through public
 * properties. A value set after Start is applied only at the next settings change.
 */
using EffectManagerInternal;
using UnityEngine;

namespace EffectManagerDependent
{
    [RequireComponent(typeof(Renderer))]
    public class ExposedDistortionEffectController : BaseDistortionEffectController
    {
        public DistortionMode distortionMode
        {
            get { return m_distortionMode; }
            set { m_distortionMode = value; }
        }

        public Renderer renderer
        {
            get { return m_renderer; }
            set { m_renderer = value; }
        }
    }
}
