/*
 * A crystal that contains a mini crystal, and the undropped mini is recoloured along with its
 * container. DropMini plays particles and a crack sound and releases the mini. It also mutes the
 * container's own stuck sound until SetDefaultState allows it again.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class KCE_MiniContainedCrystal : KCE_Crystal
{
    [SerializeField] private ParticleSystem _particle = null;
    [SerializeField] private KCE_MiniCrystal _miniCrystal = null;
    [SerializeField] private AudioSource _crackAudioSource = null;

    private bool _isStuckSoundAllowed = true;
    
    private void ChangeColorOfMini(KCE_Color color)
    {
        // Once dropped, the mini no longer follows its container; it changes colour only through
        // its own UpdateColor when stuck.
        if (!_miniCrystal.isDropped) _miniCrystal.UpdateColorBeforeDrop(color);
    }

    public override void UpdateColor(KCE_Color color)
    {
        if (_isStuck)
        {
            ChangeColor(color);
            ChangeColorOfMini(color);
        }
    }

    public override void SetDefaultState()
    {
        ChangeColor(_defaultColor);
        ChangeColorOfMini(_defaultColor);
        UpdateStuckSoundState(true);
    }

    public void DropMini()
    {
        _particle.Play();
        _miniCrystal.Drop();
        PlayCrackSound();
        UpdateStuckSoundState(false);
    }

    private void UpdateStuckSoundState(bool isAllowed)
    {
        _isStuckSoundAllowed = isAllowed;
    }
    
    private void PlayCrackSound()
    {
        _crackAudioSource.Play();
    }

    protected override void PlayStuckSound()
    {
        if (_isStuckSoundAllowed) base.PlayStuckSound();
    }
}
