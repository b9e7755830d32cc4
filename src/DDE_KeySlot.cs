/*
 * Holds at most one key. A key is either placed and revealed at once, or slid horizontally into
 * place, and is then used, hidden or released.
 */
using UnityEngine;
using DG.Tweening;

public class DDE_KeySlot : MonoBehaviour
{
    const float kKeyMoveDuration = 0.5f;

    Transform _transform = null;
    DDE_Key _currentKey = null;

    void Awake()
    {
        _transform = transform;
    }

    public void RevealKey(DDE_Key key)
    {
        key.transform.SetParent(_transform);
        key.transform.position = _transform.position;
        key.Reveal();
        _currentKey = key;
    }

    public DDE_Key ReleaseKey()
    {
        // Clears only the reference; the key stays parented and positioned here.
        DDE_Key key = _currentKey;
        _currentKey = null;
        return key;
    }

    public void TakeKey(DDE_Key key)
    {
        key.transform.SetParent(_transform);
        // Tweens only world X over half a second, so Y and Z stay where the key was.
        key.transform.DOMoveX(_transform.position.x, kKeyMoveDuration);
        _currentKey = key;
    }

    public void UseKey()
    {
        // Expects a held key.
        _currentKey.Use();
        _currentKey = null;
    }

    public void HideKey()
    {
        // The key stays held, so HasKey still returns true.
        _currentKey.Hide();
    }

    public bool HasKey()
    {
        return _currentKey != null;
    }

    public bool HasKey(DDE_KeyType keyType)
    {
        return HasKey() && _currentKey.keyType == keyType;
    }
}
