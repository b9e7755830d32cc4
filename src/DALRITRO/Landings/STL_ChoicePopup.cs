/*
 * Turns the popup's left and right buttons into a single onSelect event carrying true and false.
 */
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class STL_ChoicePopup : BaseChoicePopup
    {
        public event System.Action<bool> onSelect;

        protected override void OnLeftButtonPress()
        {
            onSelect.InvokeSafe(true);
        }

        protected override void OnRightButtonPress()
        {
            onSelect.InvokeSafe(false);
        }
    }
}
