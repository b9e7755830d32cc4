/*
 * The constructor seeds a single default entry, so a new list offers one option: DayPart.Default
 * at weight 1.
 */
using UnityEngine;

namespace Weather
{
    [System.Serializable]
    public class DayPartConfigList : BaseGeneratableConfigList<DayPartStableEnum, DayPartConfig>
    {
        #region CONSTRUCTORS

        public DayPartConfigList()
        {
            _list = new DayPartConfig[]
            {
                new DayPartConfig(),
            };
        }

        #endregion
    }
}
