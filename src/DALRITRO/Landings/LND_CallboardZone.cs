/*
 * Input zone for the open callboard. On open it highlights a default task and points every
 * direction of both close backlights at the first selectable task. Each frame, back input closes
 * the board and directional input moves to the matching neighbor in the current backlight's route.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DALRITRO.Landings
{
    public class LND_CallboardZone : InputZone
    {
        // Serialized fields -----------------------------------------------------

        [SerializeField]
        private BaseBacklight _closeFrontBacklight = null;
        [SerializeField]
        private BaseBacklight _closeBackBacklight = null;
        [SerializeField]
        private LND_Callboard _callboard = null;
        [SerializeField]
        private LND_BaseTask[] _tasks = null;

        // Properties ------------------------------------------------------------

        public override ZoneName zoneName { get { return ZoneName.Callboard; } }

        // Private methods -------------------------------------------------------

        private void ShowDefaultTask()
        {
            // Prefers the Active task anywhere in the array, otherwise the first Unlocked one. For
            // example, [Locked, Unlocked, Active] shows index 2, and [Locked, Unlocked, Unlocked]
            // shows index 1. If no task qualifies, no backlight is shown.
            BaseBacklight firstAvailable = null;

            for (int i = 0, len = _tasks.Length; i < len; i++) {
                LND_BaseTask task = _tasks[i];
                if (QuestState.Active == task.state) {
                    ShowBacklight(task.backlight);
                    return;
                } else {
                    if (QuestState.Unlocked == task.state && null == firstAvailable) {
                        firstAvailable = task.backlight;
                    }
                }
            }

            if (null != firstAvailable) {
                ShowBacklight(firstAvailable);
            }
        }

        /// <summary>
        /// Any direction from either close backlight leads to the first Active or Unlocked task in
        /// array order. Unlike ShowDefaultTask, this step does not prefer the Active task. When no
        /// task is selectable, both routes are cleared.
        /// </summary>
        private void SetCloseBacklightRoutes()
        {
            BacklightRoute frontRoute = _closeFrontBacklight.route;
            BacklightRoute backRoute = _closeBackBacklight.route;

            for (int i = 0, len = _tasks.Length; i < len; i++) {
                LND_BaseTask task = _tasks[i];
                if (QuestState.Active == task.state || QuestState.Unlocked == task.state) {
                    LND_UIBacklightTaskButton firstAvailable = task.backlight;
                    frontRoute.up = firstAvailable;
                    frontRoute.down = firstAvailable;
                    frontRoute.left = firstAvailable;
                    frontRoute.right = firstAvailable;
                    backRoute.up = firstAvailable;
                    backRoute.down = firstAvailable;
                    backRoute.left = firstAvailable;
                    backRoute.right = firstAvailable;
                    return;
                }
            }

            frontRoute.Clear();
            backRoute.Clear();
        }

        // Public methods --------------------------------------------------------

        public override void OnOpen()
        {
            ShowDefaultTask();
            SetCloseBacklightRoutes();
        }

        public override void UpdateInput()
        {
            // When the current backlight consumes the input, no directional or back handling runs
            // this frame.
            if (CheckCurrentBacklightInput()) {
                return;
            }
            // The else-if chain handles at most one action per frame, and back takes priority over
            // any direction.
            if (inputPlayer.back) {
                Input_Close();
            } else if (inputPlayer.up) {
                Input_Up();
            } else if (inputPlayer.down) {
                Input_Down();
            } else if (inputPlayer.left) {
                Input_Left();
            } else if (inputPlayer.right) {
                Input_Right();
            }
        }

        // Actions ---------------------------------------------------------------

        private void Input_Up() { ShowCurrentBacklightOrGivenWithSound(currentBacklight.route.up); }
        /// <summary>
        /// Neighbors come from the current backlight's route, set by LND_TaskRouteHelper for tasks
        /// and by SetCloseBacklightRoutes for close buttons; an entry may be null when no neighbor
        /// exists.
        /// </summary>
        private void Input_Down() { ShowCurrentBacklightOrGivenWithSound(currentBacklight.route.down); }
        private void Input_Left() { ShowCurrentBacklightOrGivenWithSound(currentBacklight.route.left); }
        private void Input_Right() { ShowCurrentBacklightOrGivenWithSound(currentBacklight.route.right); }
        private void Input_Close() { _callboard.Close(); }
    }
}
