/*
 * Marker component whose transforms FlowersCluster gathers as flower spawn spots.
 */
using UnityEngine;

namespace Quests.FlowersInternal
{
  public class FlowersClusterPlaceholder : MonoBehaviour
  {

  }
}
