/*
 * Swaps the shared profile of the PostProcessVolume on this GameObject between an HDR and a
 * non-HDR profile, following the bloom hdr flag in the effect manager's settings. Awake caches the
 * volume and remembers the profile it started with. Start applies the current settings and then
 * subscribes to changes. OnDestroy unsubscribes and puts the remembered profile back.
 */
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace EffectManagerDependent
{
    [RequireComponent(typeof(PostProcessVolume))]
    public class ProfileHDRReplacer : MonoBehaviour
    {
        [SerializeField]
        private PostProcessProfile _hdrProfile;

        [SerializeField]
        private PostProcessProfile _nonHdrProfile;

        private PostProcessVolume _volume;
        private PostProcessProfile _origProfile;

        #region MONO
        private void Awake()
        {
            _volume = GetComponent<PostProcessVolume>();
            // This is captured before any swap, so OnDestroy can restore the profile the volume
            // had at load.
            _origProfile = _volume.sharedProfile;
        }

        private void Start()
        {
            ApplySettings();
            Subscribe();
        }

        private void OnDestroy()
        {
            Unsubscribe();
            // Restoring after unsubscribing means no later settings event can overwrite the
            // restored profile.
            _volume.sharedProfile = _origProfile;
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
            PostProcessProfile profile = configGroup.bloom.hdr ? _hdrProfile : _nonHdrProfile;
            _volume.sharedProfile = profile;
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
