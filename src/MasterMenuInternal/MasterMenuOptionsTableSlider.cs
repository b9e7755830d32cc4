/*
 * Raw slider over the options tables whose primary table, opened by SlideToPrimaryTable, is
 * OptionsGameplay.
 */
using MasterMenuInternal;

namespace MasterMenuInternal
{
    public class MasterMenuOptionsTableSlider : MasterMenuTableRawSlider<BaseOptionsTable>
    {
        private const MasterMenuTable.Name kPrimaryTable = MasterMenuTable.Name.OptionsGameplay;
        protected override MasterMenuTable.Name primaryTable => MasterMenuTable.Name.OptionsGameplay;
    }
}
