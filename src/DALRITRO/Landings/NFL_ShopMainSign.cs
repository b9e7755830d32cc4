/*
 * Starts a blink on the shop sign through an animator trigger. The blink animation itself calls
 * the event methods that play the sparks and the electric sound.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
  public class NFL_ShopMainSign : MonoBehaviour
  {
    [SerializeField] ParticleSystem _particleSystem;
    [SerializeField] Animator _animator;
    [SerializeField] AudioSource _electroSource;
    readonly int kIsBlinkingTriggerHash = Animator.StringToHash("IsBlinking");

    void AnimEvent_PlayParticles()
    {
      _particleSystem.Play(false);
    }
    void AnimEvent_PlayElectroSound()
    {
      _electroSource.Play();
    }
    void AnimEvent_OnBlinkEnd()
    {
    }
    public void Blink()
    {
      _animator.SetTrigger(kIsBlinkingTriggerHash);
    }

  }
}
