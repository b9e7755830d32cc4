/*
 * Robot behaviour contract: Init takes the shared transform and animator; Stop defaults to doing
 * nothing.
 */
using UnityEngine;

namespace DALRITRO.Landings {

    public abstract class KCL_RobotBase : MonoBehaviour
    {
        public abstract void Init(Transform transform, Animator animator);

        public virtual void Stop()
        {

        }
    }
}
