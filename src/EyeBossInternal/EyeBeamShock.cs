/*
 * Plays a shock particle effect on the vehicle. Init stores the vehicle, and Run starts the
 * particles. While they play, LateUpdate copies the vehicle's position so the effect follows it
 * after it has moved that frame.
 */
using Rewired;
using BitStrap;
using SC.Math;
using DALRITRO.Utilities;
using Race;
using UnityEngine;

namespace EyeBossInternal
{
public class EyeBeamShock : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem _particles;

	private Transform _transform;
	private Transform _vehicleTransform;
	private BaseVehicleController _vehicle;
	private Coroutine _coroutine;

	public void Init(BaseVehicleController vehicle)
	{
		_vehicle = vehicle;
		_vehicleTransform = vehicle.transform;
		_transform = transform;
	}

	public void Run()
	{
		_particles.Play();
	}

	private void LateUpdate()
	{
		if (_particles.isPlaying && null != _vehicleTransform)
		{
			_transform.position = _vehicleTransform.position;
		}
	}
}
}
