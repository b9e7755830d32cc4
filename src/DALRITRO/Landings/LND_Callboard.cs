/*
 * Opens and closes the callboard panel. It toggles the canvas group, fades an optional eclipse
 * overlay, plays the open or close sound and raises the static onStateChanged with true or false.
 * _isOpened guards both directions, so repeated calls do nothing and listeners see each real
 * change exactly once. Because the event is static, subscribers receive changes from every
 * callboard instance.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class LND_Callboard : MonoBehaviour
    {
        // Fields ----------------------------------------------------------------

        private bool _isOpened;

        // Serialized fields -----------------------------------------------------

        [SerializeField]
        private CanvasGroup _canvasGroup = null;
        [SerializeField]
        private LND_CallboardAudioContainer _audioContainer = null;
        [SerializeField]
        private Eclipse _eclipse = null;

        // Properties ------------------------------------------------------------

        /// <summary>
        /// Triggers when Callboard state is changed.
        /// </summary>
        public static event Action<bool> onStateChanged;

        // Public methods --------------------------------------------------------

        public void Open()
        {
            // A second Open while already open plays no sound and raises no event.
            if (_isOpened) {
                return;
            }

            _isOpened = true;

            CanvasUtility.Show(_canvasGroup);
            _eclipse.FadeIn();
            _audioContainer.openSound.Play();
            DelegateUtility.InvokeSafe(onStateChanged, true);
        }

        public void Close()
        {
            // Closing an already closed board is likewise a no-op.
            if (!_isOpened) {
                return;
            }

            _isOpened = false;

            CanvasUtility.Hide(_canvasGroup);
            _eclipse.FadeOut();
            _audioContainer.closeSound.Play();
            DelegateUtility.InvokeSafe(onStateChanged, false);
        }

        public void OnOpenButtonPress()
        {
            Open();
        }

        public void OnCloseButtonPress()
        {
            Close();
        }

        /// <summary>
        /// Serializable settings for the dimming overlay. The overlay reference is optional, and
        /// when it is unassigned both fades are skipped without error.
        /// </summary>
        [Serializable]
        private class Eclipse
        {
            [SerializeField, Optional]
            private UIEclipse _eclipse = null;
            [SerializeField]
            private float _alpha = 0.7f;
            [SerializeField]
            private float _duration = 0.3f;

            //------------------------------------------------------------------
            // Public

            public void FadeIn()
            {
                if (null != _eclipse) {
                    // Fades to _alpha (0.7 by default) over _duration seconds (0.3 by default).
                    _eclipse.To(_alpha).During(_duration).Fade();
                }
            }

            public void FadeOut()
            {
                if (null != _eclipse) {
                    // Fades back to fully transparent over the same duration.
                    _eclipse.To(0f).During(_duration).Fade();
                }
            }
        }
    }
}
