/*
 * Shows a jar cracking and then breaking. Crack swaps the intact sprite for the cracked one and
 * plays particles and a sound. Break hides the cracked sprite, plays particles, drops the cap and
 * plays a second sound. The intact sprite is hidden only if Crack ran first.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class GFRE_JarController : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _capSprite;
    [SerializeField] private SpriteRenderer _normalSprite;
    [SerializeField] private SpriteRenderer _crackedSprite;
    [SerializeField] private ParticleSystem _crackParticles;
    [SerializeField] private ParticleSystem breakParticles;
    [SerializeField] private AudioSource _crackAudioSource;
    [SerializeField] private AudioSource _breakAudioSource;

    public void Crack()
    {
        _normalSprite.gameObject.SetActive(false);
        _crackedSprite.gameObject.SetActive(true);
        _crackParticles.Play();

        PlayCrackSound();
    }

    public void Break()
    {
        _crackedSprite.gameObject.SetActive(false);
        breakParticles.Play();
        DropCap();

        PlayBreakSound();
    }

    private void DropCap()
    {
        // The cap spins 120 to 180 degrees in a random direction while it fades and falls 10 local
        // units, all over 1.25 seconds.
        var rotationRange = new FloatRange(120, 180);
        var radomSign = RandomUtility.minusOneOrOne;
        float endRotationZ = rotationRange.Random() * radomSign;
        var endRotation = new Vector3(0, 0, endRotationZ);
        _capSprite.DOFade(0f, 1.25f);
        var capTransform = _capSprite.transform;
        float endYPosition = capTransform.localPosition.y - 10;
        capTransform.DOLocalRotate(endRotation, 1.25f);
        capTransform.DOLocalMoveY(endYPosition, 1.25f);
    }

    private void PlayCrackSound()
    {
        _crackAudioSource.Play();
    }

    private void PlayBreakSound()
    {
        _breakAudioSource.Play();
    }
}
