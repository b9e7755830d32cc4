/*
 * Gives read-only access to the RockObstacle assigned in the inspector.
 */
using UnityEngine;

namespace Obstacles.RockInternal
{
  public class RockHitTrigger : MonoBehaviour
  {
    public RockObstacle owner
    {
      get { return _owner; }
    }

    [SerializeField]
    private RockObstacle _owner;
  }
}
