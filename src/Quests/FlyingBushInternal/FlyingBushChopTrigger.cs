/*
 * Exposes a circle-collider chop area tied to a FlyingBushQuest. The state property turns the
 * collider on or off, and the area's outline is drawn as a gizmo.
 */
using UnityEngine;
namespace Quests.FlyingBushInternal
{
    public class FlyingBushChopTrigger : MonoBehaviour
    {
        public FlyingBushQuest owner { get { return _owner; } }
        [SerializeField] private FlyingBushQuest _owner;
        /// <summary>
        /// Uses the collider cached in Awake, so reading or setting it earlier throws.
        /// </summary>
        public bool state { get { return _collider.enabled; } set { _collider.enabled = value; } }

        private CircleCollider2D _collider;

        private void Awake()
        {
            _collider = GetComponent<CircleCollider2D>();
        }

        private void OnDrawGizmos()
        {
            // Gizmos can draw in edit mode before Awake has cached the collider.
            if (null == _collider) { return; }
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireSphere(_collider.bounds.center, _collider.radius);
        }
    }
}
