/*
 * Plays a book search animation on each click and reports its index through the static bookRead
 * event. The first six clicks walk the six animations in order; after that every click picks one
 * through RandomExcept, passing the previous random pick. A random pitch from _pitchRange is set
 * through the PlaySoundInternal override.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

public class DDE_Books : DDE_SearchableObject
{
    public static event Action<int> bookRead;

    [SerializeField]
    private FloatRange _pitchRange = new FloatRange(0.75f, 1.25f);

    /// <summary>
    /// Counts in-order reads and stops growing once it reaches 6, the array length, because the
    /// random branch never increments it.
    /// </summary>
    private int _readBooksCounter;
    /// <summary>
    /// int.MaxValue is not a valid index, and the in-order branch never writes it, so the first
    /// random pick receives this value.
    /// </summary>
    private int _lastIndex = int.MaxValue;
    private readonly int[] _kBooksSearchAnimsHash = new int[]
    {
        Animator.StringToHash("books_search1"),
        Animator.StringToHash("books_search2"),
        Animator.StringToHash("books_search3"),
        Animator.StringToHash("books_search4"),
        Animator.StringToHash("books_search5"),
        Animator.StringToHash("books_search6"),
    };

    protected override void OnClickInteraction()
    {
        // Example: clicks 1 to 6 play books_search1 to books_search6 and raise bookRead with 0 to
        // 5; from click 7 on, the random branch runs. The base click is not called, so no
        // IsSearching trigger or objectClicked event fires.
        if(_readBooksCounter >= _kBooksSearchAnimsHash.Length)
        {
            ReadBookRandomly();
        }
        else
        {
            ReadBookOneByOne();
        }

        PlayObjectSound();
    }

    private void ReadBookRandomly()
    {
        int animIndex = RandomUtility.RandomExcept(0, _kBooksSearchAnimsHash.Length, _lastIndex);
        _lastIndex = animIndex;
        int animHash = _kBooksSearchAnimsHash[animIndex];
        _animator.Play(animHash);
        DelegateUtility.InvokeSafe(bookRead, animIndex);
    }

    private void ReadBookOneByOne()
    {
        int animHash = _kBooksSearchAnimsHash[_readBooksCounter];
        _animator.Play(animHash);
        DelegateUtility.InvokeSafe(bookRead, _readBooksCounter);
        _readBooksCounter++;
    }

    protected override void PlaySoundInternal()
    {
        _audioSource.pitch = _pitchRange.Random();
        _audioSource.Play();
    }
}
