/*
 * Plays one of 15 disk animations on each click, choosing it through RandomExcept with the
 * previous pick, then plays the object sound. The PlaySoundInternal override gives that sound a
 * random pitch from _pitchRange.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class DDE_DVD : DDE_SearchableObject
{
    private readonly int[] _kDvdSearchAnimsHash = new int[]
    {
        Animator.StringToHash("dvd_disk1"),
        Animator.StringToHash("dvd_disk2"),
        Animator.StringToHash("dvd_disk3"),
        Animator.StringToHash("dvd_disk4"),
        Animator.StringToHash("dvd_disk5"),
        Animator.StringToHash("dvd_disk6"),
        Animator.StringToHash("dvd_disk7"),
        Animator.StringToHash("dvd_disk8"),
        Animator.StringToHash("dvd_disk9"),
        Animator.StringToHash("dvd_disk10"),
        Animator.StringToHash("dvd_disk11"),
        Animator.StringToHash("dvd_disk12"),
        Animator.StringToHash("dvd_disk13"),
        Animator.StringToHash("dvd_disk14"),
        Animator.StringToHash("dvd_disk15"),
    };

    [SerializeField]
    private FloatRange _pitchRange = new FloatRange(0.75f, 1.25f);

    /// <summary>
    /// int.MaxValue is not a valid index, so before the first click the stored value matches no
    /// animation.
    /// </summary>
    private int _lastAnimIndex = int.MaxValue;

    protected override void OnClickInteraction()
    {
        // The base click is not called, so this object sets no IsSearching trigger and raises no
        // objectClicked event.
        int animIndex = RandomUtility.RandomExcept(0, _kDvdSearchAnimsHash.Length, _lastAnimIndex);
        _lastAnimIndex = animIndex;
        int animHash = _kDvdSearchAnimsHash[animIndex];
        _animator.Play(animHash);
        PlayObjectSound();
    }

    protected override void PlaySoundInternal()
    {
        // With the default range, each play gets a new pitch between 0.75 and 1.25.
        _audioSource.pitch = _pitchRange.Random();
        _audioSource.Play();
    }
}
