/*
 * Runs one robot behaviour at a time on a shared transform and animator. Init(state) loads the
 * session landing save and dispatches: Random picks one of the usual states, Last replays the
 * state recorded in the save, and the concrete states hand their component to the private Init,
 * which stops the previous behaviour first. Idle, Charge and Broom record themselves in the save;
 * Wait does not, so Last after Wait replays the earlier recorded state.
 */
using UnityEngine;
using BitStrap;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class KCL_RobotManager : MonoBehaviour
    {
        /// <summary>
        /// Pool for Random; Wait is excluded, so a random choice yields only Idle, Broom or Charge.
        /// </summary>
        readonly KCL_RobotState[] kUsualStates = new KCL_RobotState[]
        {
            KCL_RobotState.Idle,
            KCL_RobotState.Broom,
            KCL_RobotState.Charge
        };

        KCL_RobotBase _current = null;
        SlotBiomeData.SessionBiomeData.KC.Landing _save = null;

        [SerializeField] Animator _animator = null;
        [SerializeField] Transform _transform = null;
        [SerializeField] KCL_RobotIdle _idle = null;
        [SerializeField] KCL_RobotCharge _charge = null;
        [SerializeField] KCL_RobotBroom _broom = null;
        [SerializeField] KCL_RobotWait _wait = null;

        /// <summary>
        /// Deactivates the object and stops the running behaviour, which kills a movable robot's
        /// tweens.
        /// </summary>
        public void Disable()
        {
            gameObject.SetActive(false);

            if (null != _current)
            {
                _current.Stop();
            }
        }

        public void Init(KCL_RobotState state)
        {
            _save = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.sessionBiomeData.kc.landing;
            SetState(state);
        }

        void SetState(KCL_RobotState state)
        {
            // Random and Last resolve to another state and re-enter SetState with it.
            switch (state)
            {
                case KCL_RobotState.Random: Random(); break;
                case KCL_RobotState.Last: Last(); break;
                case KCL_RobotState.Idle: Idle(); break;
                case KCL_RobotState.Broom: Broom(); break;
                case KCL_RobotState.Charge: Charge(); break;
                case KCL_RobotState.Wait: Wait(); break;
            }
        }

        void Init(KCL_RobotBase robot)
        {
            // Stopping first keeps two behaviours from tweening the same transform.
            if (null != _current)
            {
                _current.Stop();
            }

            _current = robot;
            robot.Init(_transform, _animator);
        }

        void Random()
        {
            var state = kUsualStates.Random();
            SetState(state);
        }

        void Last()
        {
            SetState(_save.robotState);
        }

        void Wait()
        {
            Init(_wait);
        }

        /// <summary>
        /// Button exposes these in the inspector; they write _save, so Init(state) must have run
        /// first.
        /// </summary>
        [Button]
        void Idle()
        {
            _save.robotState = KCL_RobotState.Idle;
            Init(_idle);
        }

        [Button]
        void Charge()
        {
            _save.robotState = KCL_RobotState.Charge;
            Init(_charge);
        }

        [Button]
        void Broom()
        {
            _save.robotState = KCL_RobotState.Broom;
            Init(_broom);
        }
    }
}
