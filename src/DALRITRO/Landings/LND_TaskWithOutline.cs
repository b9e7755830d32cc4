/*
 * Task entry that adds an outline image. The outline is shown at normal alpha only in the Active
 * state and hidden in every other state.
 */
using UnityEngine;
using UnityEngine.UI;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class LND_TaskWithOutline : LND_BaseTask
    {
        [SerializeField]
        private Image _outlineImage = null;

        //------------------------------------------------------------------
        // Override parent class

        public override void SetState(QuestState state)
        {
            // Base visuals are applied first. The backlight-hidden handler re-runs SetState, which
            // also reapplies the outline through this override.
            base.SetState(state);

            switch (state)
            {
                case QuestState.Active:

                    Show(_outlineImage, _normalAlpha);
                    break;

                case QuestState.Completed:

                    Hide(_outlineImage);
                    break;

                case QuestState.Locked:

                    Hide(_outlineImage);
                    break;

                case QuestState.Unlocked:

                    Hide(_outlineImage);
                    break;
            }
        }
    }
}
