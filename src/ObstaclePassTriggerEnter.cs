/*
 * Enter half of a pass trigger: when a collider tagged VehiclePassTrigger enters, it reports Enter
 * to the owning obstacle; exit returns null for this part.
 */
using UnityEngine;
public class ObstaclePassTriggerEnter : BaseObstaclePassTriggerPart
{
    public override ObstaclePassTriggerEnter enter { get { return this; } }
    public override ObstaclePassTriggerExit exit { get { return null; } }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("VehiclePassTrigger")) _owner.OnPassTrigger(ObstaclePassTriggerState.Enter);
    }
}
