/*
 * A xylophone key that plays its own sound when pressed with the right note and otherwise asks the
 * shared GFRE_Xylo to play a miss. CheckNote on that GFRE_Xylo decides which case applies. A
 * virtual press shows the button held for kTapDelay seconds using a coroutine, and SetActive waits
 * while that happens. Whenever the primary player's input type changes, the key reapplies its
 * active state and its color-based sprites.
 */
using DALRITRO.Utilities;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GFRE_XyloKey : MonoBehaviour
{
    private const float kTapDelay = 0.1f;
    /// <summary>
    /// Cached so that every virtual tap reuses one wait object.
    /// </summary>
    private static readonly WaitForSeconds kTapDelayWait = new WaitForSeconds(kTapDelay);

    [SerializeField] private AudioSource _source;
    [SerializeField] private GFRE_Xylo _xylo;
    [SerializeField] private SC.UI.PressButton _button;
    [SerializeField] private Image _hint;
    [SerializeField] private GFRE_MusicSpriteContainer _spritesContainer;

    private Coroutine _tapCoroutine;
    private GFRE.NoteColor _keyColor;
    private bool _isActive = true;
    private bool _isVirtualPressed;

    private void Awake()
    {
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        InputManager.I.primaryPlayer.inputTypeChanged += OnInputTypeChanged;
    }

    private void Unsubscribe()
    {
        // Unsubscribe only while the input manager and its primary player still exist, since they
        // may already be gone during shutdown.
        if (!InputManager.isDestroyed)
        {
            if (InputManager.I.primaryPlayer != null)
            {
                InputManager.I.primaryPlayer.inputTypeChanged -= OnInputTypeChanged;
            }
        }
    }

    public void Init(GFRE.NoteColor color)
    {
        _keyColor = color;
        // Applies the current input type right away, so the sprites match the new color without
        // waiting for a change event.
        OnInputTypeChanged(InputManager.I.primaryPlayer.type);
    }

    #region Interactions

    public void OnPress()
    {
        Play();
    }

    public void OnPressVirtual()
    {
        // Stops the earlier tap so that its coroutine cannot release the button in the middle of
        // the new tap.
        if (_tapCoroutine != null)
        {
            StopCoroutine(_tapCoroutine);
        }
        _isVirtualPressed = true;
        _tapCoroutine = StartCoroutine(TapButton());
    }

    public void SetActive(bool isActive)
    {
        if (_isVirtualPressed)
        {
            // While a virtual tap is running, this same call is scheduled again after kTapDelay
            // rather than cutting the press short.
            CoroutineUtility.Invoke(this, () => SetActive(isActive), kTapDelay, false);
        }
        else
        {
            if (isActive == false)
            {
                // Releasing first keeps a disabled button from staying in its pressed state.
                _button.Release();
            }

            _isActive = isActive;
            _button.interactable = isActive;
        }
    }

    private IEnumerator TapButton()
    {
        _button.Press();
        yield return kTapDelayWait;
        _button.Release();
        // Clearing the flag lets the deferred SetActive calls take effect.
        _isVirtualPressed = false;
    }

    #endregion Interactions

    private void Play()
    {
        if (_xylo.CheckNote(_keyColor))
        {
            PlayCorrect();
        }
        else
        {
            PlayMissed();
        }
    }

    private void PlayCorrect()
    {
        // A correct note cuts off any miss sound that is still playing.
        _xylo.StopMissed();
        _source.Play();
    }

    private void PlayMissed()
    {
        _xylo.PlayMissed();
    }

    private void OnInputTypeChanged(InputType type)
    {
        // The type argument is not used, and the stored state and sprites are simply reapplied.
        SetActive(_isActive);
        SetKeySprites();
        SetHintSprite();
    }

    private void SetKeySprites()
    {
        Sprite backSprite = _spritesContainer.GetBackSprite(_keyColor, GFRE_MusicSpriteContainer.SpriteType.Xylo);
        Sprite glowSprite = _spritesContainer.GetXyloGlowSprite(_keyColor);

        // SpriteState is a struct, so a copy is changed and then assigned back.
        SpriteState buttonSpriteState = _button.spriteState;
        _button.image.sprite = backSprite;
        buttonSpriteState.highlightedSprite = backSprite;
        buttonSpriteState.pressedSprite = glowSprite;
        buttonSpriteState.disabledSprite = backSprite;
        _button.spriteState = buttonSpriteState;
    }

    private void SetHintSprite()
    {
        Sprite iconSprite = _spritesContainer.GetHintIconSprite(_keyColor);
        _hint.sprite = iconSprite;
    }
}
