/*
 * Plays the particle burst, camera shake and sound of the distant spikes after a fixed delay. Just
 * before playing, the emitter is moved to the camera's current x so the burst appears at the view.
 * A new Shoot cancels any pending one.
 */
using System.Collections;
using UnityEngine;

using WunderCameraExtra;

using DALRITRO.Utilities;


namespace DDB
{
//===================================================================================================================//
public class DDB_DistantSpikesParticles : MonoBehaviour
{
// inspector serialized fields                                                                                      //
[SerializeField] private float _delay = 0f;
[SerializeField] private AudioSource _audio = null;
[SerializeField] private ParticleSystem _particles = null;
[SerializeField] private WunderCameraShakerPreset _shakePreset = null;

// publi/private fields                                                                                             //
private Transform _transform = null;
private Transform _cameraTransform = null;
private WunderCameraShaker _cameraShaker = null;

private Coroutine _shootCoroutine = null;

// MonoBehaviour's                                                                                                  //
private void Awake()
{
	var camera = BaseRaceManager.I.camera;
	_cameraTransform = camera.transform;
	_cameraShaker = camera.shaker;
	_transform = transform;
}

// public methods                                                                                                   //
public void Shoot()
{
	// Stopping the previous coroutine first means a burst still waiting out its delay is dropped
	// rather than played twice.
	CoroutineUtility.StopCoroutineSafe(this, ref _shootCoroutine); // We canceled an event for some reason.
	_shootCoroutine = StartCoroutine(ShootCoroutine());
}

// functionality                                                                                                    //
private IEnumerator ShootCoroutine()
{
	yield return new WaitForSeconds(_delay);

	var cameraPosition = _cameraTransform.position;
	// Only x follows the camera, while y and z stay where the emitter was placed.
	_transform.ReplaceX(cameraPosition.x);
	_particles.Play();
	_cameraShaker.Shake(_shakePreset);
	_audio.Play();
}


//===================================================================================================================//
}
}
