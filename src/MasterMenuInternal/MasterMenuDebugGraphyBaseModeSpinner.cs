/*
 * Generic base for spinners over struct, enum-like values. Each change writes the value's name
 * from ToName into a Text label and refreshes the paired buttons from the current index, the range
 * 0 to Length - 1 and the cyclic flag. Subclasses only fix the type argument.
 */
using DALRITRO.Utilities;
using SC.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MasterMenuInternal
{
    [RequireComponent(typeof(CoupleSpinnerButtonsController))]
    public abstract class MasterMenuDebugGraphyBaseModeSpinner<T> : GenericArraySpinner<T> 
        where T : struct, IFormattable, IConvertible, IComparable
    {

        /// <summary>
        /// Only the private Event type is accepted; another SpinnerEvent subtype fails the cast.
        /// </summary>
        public override SpinnerEvent onValueChange { get => _onChange; set => _onChange = (Event)value; }

        public override bool isCyclic { get => base.isCyclic; set { base.isCyclic = value; CheckButtons(); } }

        [SerializeField]
        private Text _label;

        private Event _onChange = new Event();
        private CoupleSpinnerButtonsController _buttonController;

        private void Awake()
        {
            _buttonController = GetComponent<CoupleSpinnerButtonsController>();
        }

        protected override void OnValueChangedInternal(T value)
        {
            _label.text = value.ToName<T>();
            CheckButtons();
        }

        private void CheckButtons()
        {
            if (_data != null && null != _buttonController)
            {
                _buttonController.CheckButtons(_index, 0, _data.Length - 1, _isCyclic);
            }
        }

        private class Event : SpinnerEvent { }
    }
}
