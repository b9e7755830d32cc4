/*
 * Exit half of a pass trigger: when a VehiclePassTrigger-tagged collider leaves, it reports Exit
 * to the owner; enter returns null for this part.
 */
using UnityEngine;
public class ObstaclePassTriggerExit : BaseObstaclePassTriggerPart
{
    public override ObstaclePassTriggerEnter enter { get { return null; } }
    public override ObstaclePassTriggerExit exit { get { return this; } }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("VehiclePassTrigger")) _owner.OnPassTrigger(ObstaclePassTriggerState.Exit);
    }
}
