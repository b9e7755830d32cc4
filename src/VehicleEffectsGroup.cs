/*
 * Asset that holds three particle prefabs for a vehicle on one kind of surface (brake, jump and
 * ride), exposed read-only; any of them is null if left unassigned in the inspector.
 */
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Vehicles/" + nameof(VehicleEffectsGroup), fileName = nameof(VehicleEffectsGroup))]
public class VehicleEffectsGroup : ScriptableObject
{
    public GameObject groundBrakeParticles { get { return _groundBrakeParticles; } }

    public GameObject groundJumpParticles { get { return _groundJumpParticles; } }

    public GameObject groundRideParticles { get { return _groundRideParticles; } }

    [SerializeField]
    private GameObject _groundBrakeParticles;
    [SerializeField]
    private GameObject _groundJumpParticles;
    [SerializeField]
    private GameObject _groundRideParticles;
}
