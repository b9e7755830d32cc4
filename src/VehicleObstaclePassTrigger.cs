/*
 * Marks its object as a vehicle pass trigger on Awake by setting its tag and layer, and exposes
 * the vehicle it belongs to.
 */
using SmartTagsAndLayers;
using UnityEngine;

public class VehicleObstaclePassTrigger : MonoBehaviour
{
    [SerializeField] private BaseVehicleController _vehicle = null;

    public BaseVehicleController vehicle => _vehicle;


    private void Awake()
    {
        // The tag must exist in the project's tag list, or Unity rejects this assignment.
        gameObject.tag = "VehiclePassTrigger";
        gameObject.layer = Layers.Car.Get;
    }
}
