/*
 * A character card that switches between open and closed images and turns its backlight and button
 * callbacks into events. Awake caches the RectTransform and backlight, subscribes to the
 * backlight's show and hide callbacks, and hooks up the button click; OnDestroy removes the
 * backlight subscriptions. Backlight shown raises cardSelected, backlight hidden raises
 * cardDeselected, and a press raises cardPressed, each passing this card.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace MasterMenuInternal {
    public class MasterMenuCharacterCard : MonoBehaviour {
        public event Action<MasterMenuCharacterCard> cardSelected;
        public event Action<MasterMenuCharacterCard> cardDeselected;
        public event Action<MasterMenuCharacterCard> cardPressed;

        [SerializeField] UnityEngine.UI.Image _open;
        [SerializeField] UnityEngine.UI.Image _closed;

        RectTransform _rectTransform;
        BaseBacklight _backlight;
        /// <summary>
        /// Only Awake assigns this, setting it to true, so AutoOpen in this class shows the open
        /// image.
        /// </summary>
        bool _isUnlocked;


#region Public
        public int index { get; set; }
        public bool isUnlocked {get {return _isUnlocked;}}
        public RectTransform rectTransform {get {return _rectTransform;}}
        public BaseBacklight backlight {get {return _backlight;}}
#endregion


#region Unity Callbacks
        void Awake() {
            _isUnlocked = true;
            _rectTransform = this.GetComponent<RectTransform>();
            _backlight = this.GetComponent<BaseBacklight>();
            // A card without a BaseBacklight component never raises cardSelected or
            // cardDeselected.
            if (null != _backlight) {
                _backlight.onShow += OnBacklightShown;
                _backlight.onHide += OnBacklightHidden;
            }
            InitButton();
        }

        /// <summary>
        /// Runs after Awake, so _isUnlocked is already set when the image is chosen.
        /// </summary>
        void Start() {
            AutoOpen();
        }

        void OnDestroy() {
            if (null != _backlight) {
                _backlight.onShow -= OnBacklightShown;
                _backlight.onHide -= OnBacklightHidden;
            }
        }
#endregion


#region Public
        public void AutoOpen() {
            if (_isUnlocked) {
                ForceOpen();
            } else {
                ForceClose();
            }
        }

        /// <summary>
        /// Exactly one of the two images stays active: the other is deactivated first.
        /// </summary>
        public void ForceOpen() {
            _closed.gameObject.SetActive(false);
            _open.gameObject.SetActive(true);
        }

        public void ForceClose() {
            _open.gameObject.SetActive(false);
            _closed.gameObject.SetActive(true);
        }
#endregion


#region Button Action
        public void OnPress() {
            DelegateUtility.InvokeSafe(cardPressed, this);
        }
#endregion


#region Private
        void InitButton() {
            Button button = this.GetComponent<Button>();
            // The double negation uses UnityEngine.Object's bool conversion, so a missing or
            // destroyed Button skips the hookup.
            if (!!button) {
                button.onClick.AddListener(OnPress);
            }
        }

        void OnBacklightShown() {
            DelegateUtility.InvokeSafe(cardSelected, this);
        }

        void OnBacklightHidden() {
            DelegateUtility.InvokeSafe(cardDeselected, this);
        }
#endregion
    }
}
