/*
 * Xylophone panel that wires its keys to colours and slides on and off screen. Init must supply
 * the shuffled colour list before Start runs, because Start indexes that list. Start gives each
 * key its colour, then passes the keys to the input controller reordered by GFRE.colorOrder, and
 * leaves input off. Note checks are passed straight to the audio controller.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

using DALRITRO.Utilities;

public class GFRE_Xylo : MonoBehaviour
{
    [SerializeField]
    private GFRE_AudioController _audioController;
    [SerializeField]
    private GFRE_XyloKey[] _keys;
    [SerializeField]
    private RectTransform _offScreenTransform;
    [SerializeField]
    private RectTransform _onScreenTransform;
    [SerializeField]
    private AudioSource _missedSource;

    [SerializeField]
    private RectTransform _rectTransform;

    [SerializeField]
    private GFRE_XyloInputController _inputController;

    private const float showHideDuration = 1f;
    private const Ease showHideEase = Ease.InOutBack;

    private List<GFRE.NoteColor> shuffledColorOrder;

    #region Init

    private void Start()
    {
        if (null != _keys)
        {
            for (int i = 0; i < _keys.Length; ++i)
            {
                _keys[i].Init(shuffledColorOrder[i]);
            }

            // orderedKeys[i] is the key whose colour equals GFRE.colorOrder[i]. For example, if
            // the shuffled list is [Red, Blue, …] and colorOrder[0] is Blue, then orderedKeys[0]
            // is _keys[1]. A colour missing from the shuffled list makes IndexOf return -1, which
            // fails the array index.
            var orderedKeys = new GFRE_XyloKey[_keys.Length];
            for (int i = 0; i < orderedKeys.Length; ++i)
            {
                orderedKeys[i] = _keys[shuffledColorOrder.IndexOf(GFRE.colorOrder[i])];
            }

            _inputController.Init(orderedKeys);
            _inputController.SetActive(false);
        }
    }

    public void Init(List<GFRE.NoteColor> shuffledColorOrder)
    {
        this.shuffledColorOrder = shuffledColorOrder;
    }

    #endregion

    #region Logic

    public void PlayMissed()
    {
        _missedSource.Play();
    }

    public void StopMissed()
    {
        _missedSource.Stop();
    }

    public bool CheckNote(GFRE.NoteColor noteColor)
    {
        return _audioController.CheckNote(noteColor);
    }

    #endregion

    #region Show/Hide

    public void Show()
    {
        _rectTransform.DOAnchorPos(_onScreenTransform.anchoredPosition, showHideDuration).SetEase(showHideEase);
    }
    
    /// <summary>
    /// Input is switched off before the panel starts sliding away.
    /// </summary>
    public void Hide()
    {
        SetActive(false);

        _rectTransform.DOAnchorPos(_offScreenTransform.anchoredPosition, showHideDuration).SetEase(showHideEase);
    }
    
    #endregion

    #region Active/NotActive

    public void SetActive(bool state)
    {
        _inputController.SetActive(state);
    }

    #endregion
}
