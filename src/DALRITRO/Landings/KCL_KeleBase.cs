/*
 * Base for Kele components: Init moves this object to _point's local X, then fires the animator
 * trigger given by _animStateTrigger converted to int.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{

    public abstract class KCL_KeleBase : MonoBehaviour
    {
        [SerializeField] AnimatorParameter _animStateTrigger;
        [SerializeField] Transform _point = null;

        public virtual void Init(Animator animator)
        {
            transform.ReplaceLocalX(_point.localPosition.x);
            animator.SetTrigger((int)_animStateTrigger);
        }
    }
}
