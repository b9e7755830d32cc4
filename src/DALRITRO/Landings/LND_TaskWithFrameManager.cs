/*
 * Task manager that also moves a frame onto the selected task and hides the frame on deselect.
 * After base initialization, it places the frame on whichever task was Active at startup.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class LND_TaskWithFrameManager : LND_BaseTaskManager
    {
        // Serialized fields -----------------------------------------------------

        [SerializeField]
        private LND_TaskFrame _frame = null;

        // Public methods --------------------------------------------------------

        public override void Init()
        {
            base.Init();
            SetInitialFramePosition();
        }

        //------------------------------------------------------------------
        // Private

        private void SetInitialFramePosition()
        {
            // With no Active task at startup, the frame is left untouched.
            if (_currentTask != null) {
                _frame.UpdatePosition(_currentTask.transform);
            }
        }

        protected override void SelectTask(LND_BaseTask task)
        {
            // The base call runs first so the task is Active and recorded before the frame moves.
            base.SelectTask(task);
            _frame.UpdatePosition(task.transform);
        }

        protected override void DeselectTask(LND_BaseTask task)
        {
            base.DeselectTask(task);
            _frame.Hide();
        }
    }
}
