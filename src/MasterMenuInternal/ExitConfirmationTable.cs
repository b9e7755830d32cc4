/*
 * Confirmation table for quitting, slid in from the left, with neither a back nor an options
 * corner button shown.
 */
namespace MasterMenuInternal {
    public class ExitConfirmationTable : MasterMenuGeneralTable {
        public override Name name {get {return Name.ExitConfirmation;}}
        public override bool showBackButton {get {return false;}}
        public override bool showOptionsButton {get {return false;}}


        /// <summary>
        /// Casts the input zone to a double-button zone so the left button becomes the default; the
        /// zone assigned to this table must be of that type.
        /// </summary>
        public override void InitInputZone() {
            base.InitInputZone();
            if (null != _inputZone) {
                ((BaseDoubleButtonInputZone)_inputZone).SetDefaultButton(BaseDoubleButtonInputZone.ButtonName.Left);
            }
        }

        public override SlideDirection slideDirection {get {return SlideDirection.LeftToRight;}}

        public override void PreSlideIn(MasterMenuTable.Name prev, bool isBack) {
            base.PreSlideIn(prev, isBack);
            // Records the table this one was entered from in the corner back button.
            _owner.cornerButtonsController.backButton.Store(prev);
        }
    }
}
