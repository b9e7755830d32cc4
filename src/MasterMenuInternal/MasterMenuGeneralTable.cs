/*
 * Base for tables driven by the owner's options table slider; subclasses supply the name and
 * button flags.
 */
namespace MasterMenuInternal {
    public abstract class MasterMenuGeneralTable : MasterMenuTable {
        public override MasterMenuTableRawSlider tableSlider {
            get {
                return _owner.optionsTableSlider;
            }
        }
    }
}
