/*
 * Spinner over DistortionMode values that displays each value's localized text and keeps the
 * previous/next button pair matched to the index. A value change fetches text from _localization,
 * refreshes _localizable with it and then rechecks the buttons. Toggling isCyclic also rechecks
 * them.
 */
using Localization;
using SC.UI;
using UnityEngine;
using UnityEngine.UI;
using EffectManagerInternal;

namespace MasterMenuInternal
{
    [RequireComponent(typeof(CoupleSpinnerButtonsController))]
    public class MasterMenuDistortionModeSpinner : GenericArraySpinner<DistortionMode>
    {

        /// <summary>
        /// The cast limits the setter to the private Event type; any other SpinnerEvent subclass
        /// throws InvalidCastException.
        /// </summary>
        public override SpinnerEvent onValueChange { get => _onChange; set => _onChange = (Event)value; }

        public override bool isCyclic { get => base.isCyclic; set { base.isCyclic = value; CheckButtons(); } }

        [SerializeField]
        private DistortionModeLocalization _localization;

        [SerializeField]
        private Localizable _localizable;

        private Event _onChange = new Event();
        private CoupleSpinnerButtonsController _buttonController;

        private void Awake()
        {
            _buttonController = GetComponent<CoupleSpinnerButtonsController>();
        }

        protected override void OnValueChangedInternal(DistortionMode value)
        {
            LocalizationManager L = LocalizationManager.I;

            string content = null;
            _localization.TryGet(value, ref content);
            _localizable.Refresh(content);
            CheckButtons();
        }

        private void CheckButtons()
        {
            // Waits for both data and the cached controller; the bounds passed are 0 and Length -
            // 1.
            if (_data != null && null != _buttonController)
            {
                _buttonController.CheckButtons(_index, 0, _data.Length - 1, _isCyclic);
            }
        }

        private class Event : SpinnerEvent { }
    }
}
