/*
 * Shows found keys in three slots. A single key sits in the middle; when a second key is found,
 * the first shifts left and the new one appears on the right. Found and used keys arrive as the
 * same static events that DDE_Chu counts.
 */
using UnityEngine;

public class DDE_KeySlotsManager : MonoBehaviour
{
    [SerializeField]
    private DDE_KeySlot _middle;
    [SerializeField]
    private DDE_KeySlot _left;
    [SerializeField]
    private DDE_KeySlot _right;
    /// <summary>
    /// Indexed by (int)DDE_KeyType, so the element order must match the enum values.
    /// </summary>
    [SerializeField]
    private DDE_Key[] _keys;

    [SerializeField]
    private AudioSource _audioSource;

    #region monoBehaviour's methods
    private void Awake()
    {
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }
    #endregion

    #region subscription logic
    private void Subscribe()
    {
        DDE_KeyContainedObject.onKeyFound += OnKeyFinded;
        DDE_LockedObject.keyUsed += OnKeyUsed;
    }

    private void Unsubscribe()
    {
        DDE_KeyContainedObject.onKeyFound -= OnKeyFinded;
        DDE_LockedObject.keyUsed -= OnKeyUsed;
    }
    #endregion

    #region Event Handlers
    private void OnKeyFinded(DDE_KeyType keyType)
    {
        if (!_middle.HasKey())
        {
            InsertFirst(keyType);
        }
        else
        {
            InsertSecond(keyType);
        }

        PlayRevealSound();
    }

    /// <summary>
    /// Example: with A on the left and B on the right, using B uses the right slot and moves A back
    /// into the middle. If B was Clothes, that middle key is then hidden.
    /// </summary>
    private void OnKeyUsed(DDE_KeyType keyType)
    {
        if (_middle.HasKey(keyType))
        {
            _middle.UseKey();
        }

        if (_left.HasKey(keyType))
        {
            _left.UseKey();
            _middle.TakeKey(_right.ReleaseKey());

            if (keyType == DDE_KeyType.Clothes)
            {
                _middle.HideKey();
            }
        }

        if (_right.HasKey(keyType))
        {
            _right.UseKey();
            _middle.TakeKey(_left.ReleaseKey());

            if (keyType == DDE_KeyType.Clothes)
            {
                _middle.HideKey();
            }
        }
    }
    #endregion

    #region key logic
    private void InsertFirst(DDE_KeyType keyType)
    {
        DDE_Key key = _keys[(int)keyType];

        _middle.RevealKey(key);
    }

    private void InsertSecond(DDE_KeyType keyType)
    {
        DDE_Key key = _keys[(int)keyType];

        _left.TakeKey(_middle.ReleaseKey());
        _right.RevealKey(key);
    }
    #endregion

    #region sounds logic
    private void PlayRevealSound()
    {
        _audioSource.Play();
    }
    #endregion
}
