/*
 * Shows or hides a renderer according to the distortion level in the effect manager's current
 * settings. Start applies the current config once and then subscribes to later changes, and
 * OnDestroy unsubscribes only while the manager is not destroyed. Subclasses must fill m_renderer
 * and m_distortionMode before Start runs; with a null renderer every update does nothing.
 */
using DALRITRO.Utilities;
using EffectManagerInternal;
using UnityEngine;

namespace EffectManagerDependent
{
    public abstract class BaseDistortionEffectController : MonoBehaviour
    {
        protected DistortionMode m_distortionMode;

        protected Renderer m_renderer;

        #region MONO
        private void Start()
        {
            ApplySettings();
            Subscribe();
        }

        private void OnDestroy()
        {
            Unsubscribe();
        }
        #endregion

        #region APPLY
        private void ApplySettings()
        {
            EffectConfigGroup settings = EffectManager.I.currentConfigGroup;
            OnSettingsChanged(settings);
        }

        private void OnSettingsChanged(EffectConfigGroup configGroup)
        {
            if (m_renderer != null)
            {
                // The renderer stays on when the configured distortion is at or above this
                // component's mode, compared as integers; for example, configured 2 against mode 1
                // enables it, and 0 against 1 hides it.
                bool enabled = (int)configGroup.distortion >= (int)m_distortionMode;
                m_renderer.enabled = enabled;
            }
        }
        #endregion

        #region SUBSCRIPTION
        private void Subscribe()
        {
            EffectManager.I.onSettingsChanged += OnSettingsChanged;
        }

        private void Unsubscribe()
        {
            if (!EffectManager.isDestroyed)
            {
                EffectManager.I.onSettingsChanged -= OnSettingsChanged;
            }
        }
        #endregion
    }
}
