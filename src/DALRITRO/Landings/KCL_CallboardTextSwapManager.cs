/*
 * Swaps the callboard's materials with a delayed distortion when the callboard opens. The swap
 * happens either once because a session flag forces it or by random chance. The manager subscribes
 * to the static callboard state event in Awake and unsubscribes in OnDestroy. On an opening it
 * decides whether to swap, then calls the base Init and Swap, and hides every swapper once the
 * base reports the swap complete.
 */
using UnityEngine;
using DALRITRO.Utilities;
using RangeAttribute = UnityEngine.RangeAttribute;

namespace DALRITRO.Landings
{
    public class KCL_CallboardTextSwapManager : MaterialSwapManager
    {
        [SerializeField]
        private BaseMaterialSwapper[] _swappers;
        [SerializeField]
        [NormalizedRange]
        private float _probability = 0.1f;
        [SerializeField]
        [Range(0f, 2f)]
        private float _distortionDelay = 1f;

        /// <summary>
        /// Set once a swap has been chosen, and it then blocks every later swap for this instance.
        /// </summary>
        private bool _isSwapped;

        protected override BaseMaterialSwapper[] swappers
        {
            get { return _swappers; }
        }

        protected void Awake()
        {
            LND_Callboard.onStateChanged += OnCallboardStateChanged;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            LND_Callboard.onStateChanged -= OnCallboardStateChanged;
        }

        private void OnCallboardStateChanged(bool open)
        {
            if (!open)
                return;

            if (IsKeleOpening())
            {
                Init();
                Swap(_distortionDelay);
            }
        }

        private bool IsKeleOpening()
        {
            if (_isSwapped)
                return false;

            var landing = SaveManager.I.activeSlot.sessionBiomeData.kc.landing;

            // The session flag forces the swap and is cleared here, so it cannot force another
            // one.
            if (landing.callboardKeleText)
            {
                landing.callboardKeleText = false;
                _isSwapped = true;
                return true;
            }
            else
            {
                // The roll both decides this opening and, when it succeeds, blocks all later ones;
                // a failed roll leaves the flag false, so the next opening rolls again.
                _isSwapped = RandomUtility.GetLucky(_probability);
                return _isSwapped;
            }
        }

        protected override void OnSwapComplete()
        {
            for (int i = 0, count = _swappers.Length; i < count; i++)
                _swappers[i].Hide();
        }
    }
}
