/*
 * Drives a crack sprite that follows a vehicle's x position and a trail sprite that stretches from
 * the vehicle's starting x to its current x. Run activates the object, enables the crack animator
 * and starts a coroutine that updates both sprites at the end of each frame. The coroutine keeps
 * running until Stop clears the flag. Disabling the component stops the coroutine, updates the
 * trail once more, deactivates the object and turns the animator off.
 */
using UnityEngine;
using System.Collections;
using DALRITRO.Utilities;

namespace Obstacles.LakeInternal
{
  public class LakeEffects : MonoBehaviour
  {
    [SerializeField]
    private SpriteRenderer _crack;
    [SerializeField]
    private SpriteRenderer _trail;
    [SerializeField]
    private AudioSource _trailAudio;
    [SerializeField]
    private Transform _trailAudioTranform;

    private Animator _crackAnimator;
    private Transform _crackTransform;
    private Transform _trailTransform;
    private Coroutine _coroutine;
    private float _trailStartPosX;
    /// <summary>
    /// World width of one sprite pixel, used to snap the trail width to whole pixels.
    /// </summary>
    private float _trailTexelSize;
    private bool _isRunning;

    private void Awake()
    {
      CaptureComponents();
    }

    private void OnDisable()
    {
      CoroutineUtility.StopCoroutineSafe(this, ref _coroutine);

      UpdateTrail(0f);

      // The object stays inactive until the next Run reactivates it.
      gameObject.SetActive(false);

      _crackAnimator.enabled = false;
    }

    public void Run(Transform vehicleTransform)
    {
      // Stop only clears this flag. The coroutine exits at its next loop check and then disables
      // the crack animator.
      _isRunning = true;

      _crackAnimator.enabled = true;

      gameObject.SetActive(true);

      _coroutine = StartCoroutine(Routine(vehicleTransform));
    }

    public void Stop()
    {
      _isRunning = false;
    }

    private IEnumerator Routine(Transform vehicleTransform)
    {
      _trailAudio.Play();

      // The trail is measured from wherever the vehicle is when the coroutine first runs.
      _trailStartPosX = vehicleTransform.position.x;

      while (_isRunning)
      {
        float vehiclePosX = vehicleTransform.position.x;

        UpdateCrack(vehiclePosX);
        UpdateTrail(vehiclePosX);

        yield return new WaitForEndOfFrame();
      } 

      // Reached only after Stop. If the component is disabled first, OnDisable turns the animator
      // off instead.
      _crackAnimator.enabled = false;
    }

    private void UpdateCrack(float vehiclePosX)
    {
      Vector3 position = _crackTransform.position;
      position.x = vehiclePosX;
      _crackTransform.position = position;
    }

    private void UpdateTrail(float vehiclePosX)
    {
      float size = vehiclePosX - _trailStartPosX;

      Vector2 spriteSize = _trail.size;
      // E.g. at 100 pixels per unit the texel is 0.01, so a distance of 1.237 becomes Round(123.7)
      // * 0.01 = 1.24.
      spriteSize.x = Mathf.Round(size / _trailTexelSize) * _trailTexelSize;
      _trail.size = spriteSize;

      Vector3 position = _trailTransform.position;
      // This is the midpoint between the start x and the current x. With the width set above, a
      // centre-pivoted trail spans from start to vehicle, and the trail audio is moved to the same
      // point.
      position.x = size * 0.5f + _trailStartPosX;
      _trailTransform.position = position;
      _trailAudioTranform.position = position;
    }

    private void CaptureComponents()
    {
      _crackAnimator = _crack.GetComponent<Animator>();
      _crackTransform = _crack.transform;
      _trailTransform = _trail.transform;
      _trailTexelSize = 1f / _trail.sprite.pixelsPerUnit;
    }
  }
}
