/*
 * Turns the OcclusionCamera on the same GameObject on or off to match the lensFlares flag in the
 * effect manager's settings. Awake caches the camera, and Start applies the current config and
 * then subscribes to the manager's change event. OnDestroy removes the handler, but only while the
 * manager reports it is not destroyed.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace EffectManagerDependent
{
    [RequireComponent(typeof(OcclusionCamera))]
    [DisallowMultipleComponent]
    public class LensFlaresCameraController : MonoBehaviour
    {
        private OcclusionCamera _occlusionCamera;

        #region MONO
        private void Awake()
        {
            _occlusionCamera = GetComponent<OcclusionCamera>();
        }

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
            // If no OcclusionCamera was found in Awake, every call here does nothing, including
            // later settings changes.
            if (_occlusionCamera != null)
            {
                _occlusionCamera.enabled = configGroup.lensFlares;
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
