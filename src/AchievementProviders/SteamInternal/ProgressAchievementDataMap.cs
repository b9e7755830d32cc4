/*
 * Builds a keyed map from an array of progress achievement entries. The array is assigned before
 * Populate, so items already returns it by the time Populate runs.
 */
using DALRITRO.Utilities;


namespace AchievementProviders.SteamInternal
{
	public class ProgressAchievementDataMap : AutoKeyValueMap<string, ProgressAchievementData, ProgressAchievementData>
    {
        private ProgressAchievementData[] _datas;


        public ProgressAchievementDataMap(ProgressAchievementData[] datas)
        {
            _datas = datas;
            Populate();
        }

        protected override ProgressAchievementData[] items
        {
            get { return _datas; }
        }
    }   
}
