/*
 * Abstract table on the options slider that shows the top arrows and back button, hides the
 * options button, and highlights its title on slide-in.
 */
using UnityEngine;

namespace MasterMenuInternal {
    public abstract class MasterMenuRawTable : MasterMenuTable {
        public override MasterMenuTableRawSlider tableSlider {
            get {
                return _owner.optionsTableSlider;
            }
        }

        public BaseBacklight titleBacklight {get {return _titleBacklight;}}

        public override bool showTopArrows {get {return true;}}
        public override bool showBackButton {get {return true;}}
        public override bool showOptionsButton {get {return false;}}

        [SerializeField] protected UIBacklightButtonCouple _titleBacklight;

        /// <summary>
        /// The base call opens the input zone and locks interaction first; the title is highlighted
        /// only when both the input zone and the title backlight exist.
        /// </summary>
        public override void PreSlideIn(MasterMenuTable.Name prev, bool isBack) {
            base.PreSlideIn(prev, isBack);
            if (null != _inputZone && null != _titleBacklight) {
                _inputZone.ShowBacklight(_titleBacklight);
            }
        }
    }
}
