/*
 * Scenario contract: Init with the vehicle first, then Run.
 */
using UnityEngine;

public abstract class BaseTutorialScenarioController : MonoBehaviour
{
    public abstract void Init(BaseVehicleController vehicle);
    public abstract void Run();
}
