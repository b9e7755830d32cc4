/*
 * Serializable list and entry that pair a progress achievement with a display step; each entry is
 * keyed by its achievement's key and is its own value.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace AchievementProviders.SteamInternal
{
    [System.Serializable]
    public class ProgressAchievementDataList : CustomPropertyArray<ProgressAchievementData>
    {
    }

    [System.Serializable]
	public class ProgressAchievementData : IKeyValuePair<string, ProgressAchievementData>
    {
        public const string kAchievementFieldName = "_achievement";

        [SerializeField] BaseProgressAchievement _achievement;
        [SerializeField] int _showStep;

        public string key { get { return _achievement.key; } }
        public ProgressAchievementData value { get { return this; } }

        private int _prevShowValue = -1;

        public bool ShouldShow(int currentValue)
        {
            // The first call always passes because the last shown value starts at -1.
            if (_prevShowValue < 0 || currentValue - _prevShowValue >= _showStep)
            {
                // The stored value is rounded down to a multiple of the step. With _showStep 10, a
                // value of 23 stores 20, so 29 then returns false and 30 returns true.
                _prevShowValue = Mathf.FloorToInt((float)currentValue / _showStep) * _showStep;
                return true;
            }

            return false;
        }


    }
}
