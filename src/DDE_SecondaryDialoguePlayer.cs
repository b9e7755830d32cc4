/*
 * Plays short reactive phrases during the search: clicks on searchable and locked objects, wrong
 * keys, found and used keys, and read books each pick a phrase. PlayPhrase first asks
 * StopOnePhrasePlayer whether the new phrase outranks the current one. If the player is still
 * playing after that, the new phrase is dropped. Search phrases are also throttled to one every
 * kSearchPhraseDelay seconds. Init must run before the events arrive.
 */
using DALRITRO.Utilities;
using Events = UnityEngine.Events;
using UnityEngine;

public class DDE_SecondaryDialoguePlayer : MonoBehaviour
{
    private enum SearchPhrase
    {
        Search,
        Locked,
        KeyWrong,
        KeyFind,
        KeyUse,
        Book
    }

    /// <summary>
    /// Delay in seconds before another search phrase can play.
    /// </summary>
    private const float kSearchPhraseDelay = 5f;

    [SerializeField] private BaseDialoguePlayer _player;
    [SerializeField] private DDE_DialogueEventContainer _eventContainer;
    /// <summary>
    /// The key arrays are indexed by the numeric DDE_KeyType, and the books array by the book
    /// index. Each array needs an entry for every value that can be raised.
    /// </summary>
    [SerializeField] private BaseDialogue[] _keyFind;
    [SerializeField] private BaseDialogue[] _interactableObj;
    [SerializeField] private BaseDialogue[] _lockedObj;
    [SerializeField] private BaseDialogue[] _wrongKey;
    [SerializeField] private BaseDialogue[] _keyUse;
    [SerializeField] private BaseDialogue[] _books;
    
    /// <summary>
    /// Cleared when a search phrase plays and restored after the delay; other phrase kinds ignore
    /// it.
    /// </summary>
    private bool _canPlaySearchPhrase = true;
    /// <summary>
    /// Holds the last phrase started, even after it has finished. That is harmless, because an idle
    /// player has nothing to stop.
    /// </summary>
    private SearchPhrase _currentPhrase;

    public void Init()
    {
        _player.Init();
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        DDE_SearchableObject.objectClicked += OnSearchableObjectClicked;
        DDE_LockedObject.lockedObjectClicked += OnLockedObjectClicked;
        DDE_LockedObject.wrongKeyLockedClicked += OnWrongKeyLockedClicked;
        DDE_LockedObject.keyUsed += OnKeyUsed;
        DDE_KeyContainedObject.onKeyFound += OnKeyFinded;
        DDE_Manager.I.onChallengeLeft += OnChallengeLeft;
        DDE_Books.bookRead += OnBookRead;
    }

    private void Unsubscribe()
    {
        DDE_SearchableObject.objectClicked -= OnSearchableObjectClicked;
        DDE_LockedObject.lockedObjectClicked -= OnLockedObjectClicked;
        DDE_LockedObject.wrongKeyLockedClicked -= OnWrongKeyLockedClicked;
        DDE_LockedObject.keyUsed -= OnKeyUsed;
        DDE_KeyContainedObject.onKeyFound -= OnKeyFinded;
        DDE_Books.bookRead -= OnBookRead;
        if (!DDE_Manager.isDestroyed)
        {
            DDE_Manager.I.onChallengeLeft -= OnChallengeLeft;
        }
    }

    private void OnChallengeLeft()
    {
        _player.Stop();
    }

    private void OnBookRead(int index)
    {
        PlayPhrase(SearchPhrase.Book, index);
    }

    public void BindEvent(DDE_DialogueEventName eventName, Events.UnityAction action)
    {
        if (null != _eventContainer)
        {
            _eventContainer.Bind(_player, eventName, action);
        }
    }

    private void OnSearchableObjectClicked()
    {
        if (_canPlaySearchPhrase == false)
        {
            return;
        }

        PlayPhrase(SearchPhrase.Search);
    }

    private void OnLockedObjectClicked()
    {
        PlayPhrase(SearchPhrase.Locked);
    }

    private void OnWrongKeyLockedClicked()
    {
        PlayPhrase(SearchPhrase.KeyWrong);
    }

    private void OnKeyFinded(DDE_KeyType type)
    {
        PlayPhrase(SearchPhrase.KeyFind, (int)type);
    }

    private void OnKeyUsed(DDE_KeyType keyType)
    {
        PlayPhrase(SearchPhrase.KeyUse, (int)keyType);
    }

    private void SchedulePlayNextSearchPhrase()
    {
        _canPlaySearchPhrase = false;
        this.Invoke(() => _canPlaySearchPhrase = true, kSearchPhraseDelay);
    }

    /// <summary>
    /// Example: if Search is playing and Locked arrives, the player stops and Locked plays. If
    /// Locked is playing and Locked arrives again, nothing stops, so the new one is dropped.
    /// KeyFind and KeyUse always interrupt, and a new Search never does.
    /// </summary>
    private void StopOnePhrasePlayer(SearchPhrase phraseToSay)
    {
        var shouldInterruptPlayer = false;
        switch (phraseToSay)
        {
            case SearchPhrase.Locked:
            {
                shouldInterruptPlayer = _currentPhrase == SearchPhrase.Search || _currentPhrase == SearchPhrase.Book;
                break;
            }
            case SearchPhrase.KeyWrong:
            {
                shouldInterruptPlayer = _currentPhrase == SearchPhrase.Search || 
                                        _currentPhrase == SearchPhrase.Locked ||
                                        _currentPhrase == SearchPhrase.Book;
                break;
            }
            case SearchPhrase.Book:
            {
                shouldInterruptPlayer = _currentPhrase == SearchPhrase.Search || _currentPhrase == SearchPhrase.Book;
                break;
            }
            case SearchPhrase.KeyFind:
            case SearchPhrase.KeyUse:
                shouldInterruptPlayer = true;
                break;
        }

        if (shouldInterruptPlayer == true)
        {
            _player.Stop();
        }
    }

    private void PlayPhrase(SearchPhrase phrase, int phraseIndex = 0)
    {
        StopOnePhrasePlayer(phrase);
        // Anything still playing here outranks the new phrase, so the new phrase is discarded
        // rather than queued.
        if (_player.isPlaying == true)
        {
            return; 
        }

        _currentPhrase = phrase;
        switch (phrase)
        {
            case SearchPhrase.Search:
            {
                _player.Play(_interactableObj.Random());
                // The throttle starts only when a search phrase actually plays; a dropped one
                // leaves _canPlaySearchPhrase untouched.
                SchedulePlayNextSearchPhrase();
                break;
            }
            case SearchPhrase.Locked:
            {
                _player.Play(_lockedObj.Random());
                break;
            }
            case SearchPhrase.KeyWrong:
            {
                _player.Play(_wrongKey.Random());
                break;
            }
            case SearchPhrase.KeyFind:
            {
                // phraseIndex comes from the key type cast to int, so an out-of-range type throws
                // IndexOutOfRangeException here.
                _player.Play(_keyFind[phraseIndex]);
                break;
            }            
            case SearchPhrase.KeyUse:
            {
                _player.Play(_keyUse[phraseIndex]);
                break;
            }
            case SearchPhrase.Book:
                _player.Play(_books[phraseIndex]);
                break;
        }
    }
}
