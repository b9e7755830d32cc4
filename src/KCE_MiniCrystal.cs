/*
 * A mini crystal that sits inside its container until Drop turns on its 2D physics, resets its
 * colour and reparents it to a separate root so it falls on its own. It can stick to a laser only
 * after dropping.
 */
using UnityEngine;

public class KCE_MiniCrystal : KCE_Crystal
{
    [SerializeField] private Rigidbody2D _rigidBody = null;
    [SerializeField] private Transform _root = null;
    [SerializeField] private AudioClip _crystalFallSound = null;

    private bool _isDropped = false;
    private bool _dropSoundPlayed;

    public bool isDropped => _isDropped;

    public void Drop()
    {
        _isDropped = true;
        _rigidBody.simulated = true;
        ChangeColor(_defaultColor);
        UnparentFromCrystal();
    }

    private void UnparentFromCrystal()
    {
        transform.SetParent(_root);
    }

    public override void UpdateColor(KCE_Color color)
    {
        if (_isStuck) ChangeColor(color);
    }

    public void UpdateColorBeforeDrop(KCE_Color color)
    {
        ChangeColor(color);
    }

    public override void SetDefaultState()
    {
        // Before the drop its colour is driven by the container, so a reset is ignored.
        if (_isDropped) base.SetDefaultState();
    }

	public override bool CanStuck(KCE_Color color) => base.CanStuck(color) && isDropped && !isStuck;

    private void OnCollisionEnter2D(Collision2D other)
    {
        PlayFallCollisionSound();
    }

    private void PlayFallCollisionSound()
    {
        // The fall sound plays on the first collision only, and nothing shown clears the flag.
        if (_dropSoundPlayed == false) 
        {
            _audioSource.clip = _crystalFallSound;
            _audioSource.Play();
            _dropSoundPlayed = true;
        }
    }
}
