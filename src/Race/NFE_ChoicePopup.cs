/*
 * Turns the base popup's two buttons into one onSelect event: the left button reports true and the
 * right button reports false.
 */
namespace Race {
    using System;
    using DALRITRO.Utilities;

    public class NFE_ChoicePopup : BaseChoicePopup {
        public event Action<bool> onSelect;
        protected override void OnLeftButtonPress() {
            DelegateUtility.InvokeSafe(onSelect, true);
        }
        protected override void OnRightButtonPress() {
            DelegateUtility.InvokeSafe(onSelect, false);
        }
    }
}
