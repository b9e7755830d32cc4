/*
 * Provides a debug table with one button that resets all achievements through the achievement
 * provider manager. The manager singleton is captured once in Init and the button listener is
 * installed right after.
 */
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Events;

namespace MasterMenuInternal
{
    public class DebugResetTable : BaseDebugTable
    {
        public override MasterMenuTable.Name name => MasterMenuTable.Name.DebugReset;

        [SerializeField] private UIBacklightButton _resetAchBacklight;

        private AchievementProviderManager _achManager;
        
        public override void Init(MasterMenuController owner)
        {
            base.Init(owner);
            
            CaptureAchManager();
            InitResetAchBacklight();
        }

        private void CaptureAchManager()
        {
            _achManager = AchievementProviderManager.I;
        }
        
        private void InitResetAchBacklight()
        {
            _resetAchBacklight.button.SetExclusiveListener(OnResetAchButtonPress);
        }

        /// <summary>
        /// Calls ResetAll on the manager reference stored at Init, not on a fresh lookup of the
        /// singleton.
        /// </summary>
        private void OnResetAchButtonPress()
        {
            _achManager.ResetAll();
        }
    }
}
