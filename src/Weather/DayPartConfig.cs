/*
 * One weighted day-part option for random selection: probability is its weight and generatable is
 * the day part it yields. It defaults to weight 1 and DayPart.Default.
 */
using UnityEngine;

namespace Weather
{
    [System.Serializable]
    public class DayPartConfig : BaseGeneratableConfig<DayPartStableEnum>
    {
        #region FIELDS

        [SerializeField, NormalizedRange] 
        private float _probability = 1.0f;

        [SerializeField] 
        private DayPartStableEnum _dayPart = DayPart.Default;

        #endregion

        #region PROPERTIES

        public override float probability => _probability;
        public override DayPartStableEnum generatable => _dayPart;

        #endregion
    }
}
