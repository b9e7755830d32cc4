/*
 * Links each task's backlight up and down routes to the nearest selectable task (Active or
 * Unlocked) above or below it in array order, skipping Locked and Completed tasks. Left and right
 * are left untouched. For example, with [Unlocked, Locked, Active, Completed], task 0 goes down to
 * task 2, task 2 goes up to task 0 and has no down route, and the Locked task 1 also gets up 0 and
 * down 2.
 */
namespace DALRITRO.Landings
{
    public class LND_TaskRouteHelper
    {
        // Instance fields -------------------------------------------------------

        private readonly LND_BaseTask[] _tasks;
        private readonly int _count;

        // Constructors ----------------------------------------------------------

        public LND_TaskRouteHelper(LND_BaseTask[] tasks)
        {
            _tasks = tasks;
            // The task count is captured once, so the array should not be replaced while the
            // helper is in use.
            _count = _tasks.Length;
        }

        // Public methods --------------------------------------------------------

        /// <summary>
        /// Creates task navigation for fast access through directional input values
        /// like up, down, left, or right. If no matching task is in the given direction,
        /// the route will not be set.
        /// </summary>
        public void SetRoutes()
        {
            for (int i = 0; i < _count; i++) {
                BacklightRoute route = _tasks[i].backlight.route;
                route.down = GetDownBacklight(i);
                route.up = GetUpBacklight(i);
            }
        }

        private LND_UIBacklightTaskButton GetDownBacklight(int selfIndex)
        {
            // Starts from the next index; for the last task there is none and the down route
            // becomes null.
            selfIndex++;
            if (!IsItemExists(selfIndex)) {
                return null;
            }

            for (int i = selfIndex; i < _count; i++) {
                LND_BaseTask task = _tasks[i];
                if (IsTaskAvailable(task)) {
                    return task.backlight;
                }
            }

            return null;
        }

        private LND_UIBacklightTaskButton GetUpBacklight(int selfIndex)
        {
            // Starts one above and scans toward index 0; the first task gets a null up route.
            selfIndex--;
            if (!IsItemExists(selfIndex)) {
                return null;
            }

            for (int i = selfIndex; i >= 0; i--) {
                LND_BaseTask task = _tasks[i];
                if (IsTaskAvailable(task)) {
                    return task.backlight;
                }
            }

            return null;
        }

        private bool IsItemExists(int index)
        {
            return index >= 0 && index < _count;
        }

        private bool IsTaskAvailable(LND_BaseTask task)
        {
            return task.state == QuestState.Active || task.state == QuestState.Unlocked;
        }
    }
}
