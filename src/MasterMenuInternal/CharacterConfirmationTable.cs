/*
 * Shows the chosen character's portrait on the confirmation table, slides its card into place and
 * starts play for that save slot. On a forward slide-in a portrait is popped from the depot, and
 * if it holds no card a random free card is instantiated at the spawn point. PostSlideIn then
 * parents that card into the portrait, moves the portrait onto the table content and runs
 * SlidePortrait, which waits on _isCardCentered. The play button grows in when the card slide
 * finishes and unlocks shortly after. Clicking it either loads the next scene behind an eclipse
 * fade or takes the intro path, which first creates the slot from the card's color. PostSlideOut
 * destroys the portrait and hides the button again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using DALRITRO.Utilities;

namespace MasterMenuInternal {
    public class CharacterConfirmationTable : MasterMenuGeneralTable {
        const float kCardSlideSlideSpeed = 100.0f;
        /// <summary>
        /// Duration of both the card slide and the portrait slide; half of it (0.25 s) is also the
        /// wait before those slides begin.
        /// </summary>
        const float kCardSlideInDuration = 0.5f;
        const float kPortraitSlideDuration = 0.5f;
        const float kPlayButtonShowDuration = 0.25f;
        /// <summary>
        /// Time after the play button finishes scaling up before it is unlocked and its sound
        /// plays.
        /// </summary>
        const float kPlayButtonInteractableDelay = 0.25f;

        [SerializeField] RectTransform _cardSpawnPoint;
        [SerializeField] MasterMenuPortraitDepot _portraitDepot;

        [Header("Transition")]
        [SerializeField] EclipsePreset _transitionEclipsePreset;

        [Header("Audio")]
        [SerializeField] float _cardSlideSoundVolume = 0.7f;
        [SerializeField] RandomAudioClipContainer _cardSlideSoundContainer;
        [SerializeField] UIBacklightButton _playButtonBacklight;
        [SerializeField] AudioClip _playButtonSound;
        [SerializeField] float _playButtonVolume = 0.8f;

        /// <summary>
        /// SlidePortrait polls this every frame and starts no tween until it is true.
        /// </summary>
        bool _isCardCentered = false;
        /// <summary>
        /// True only when the card was instantiated during this slide-in; it gates the slide sound
        /// and is cleared once the slide starts.
        /// </summary>
        bool _isNewCard = false;
        /// <summary>
        /// Card created in PreSlideIn and held until PutNewCardInPortrait hands it to the portrait
        /// and sets this back to null.
        /// </summary>
        MasterMenuSlotCard _newCard = null;
        /// <summary>
        /// Portrait popped from the depot on a forward slide-in; PostSlideOut destroys its
        /// GameObject and clears this field.
        /// </summary>
        MasterMenuCharacterPortrait _portrait = null;
        /// <summary>
        /// Running play-button scale tween; its OnKill callback resets this to null, so
        /// HidePlayButton only kills a live tween.
        /// </summary>
        Tween _playButtonTween = null;
        /// <summary>
        /// One-second realtime wait, created once and reused by the intro play path.
        /// </summary>
        WaitForSecondsRealtime _introExtraSmoothDelay = new WaitForSecondsRealtime(1.0f);


        public override Name name {get {return Name.CharacterConfirmation;}}
        public override bool showBackButton {get {return true;}}
        public override bool showOptionsButton {get {return false;}}


        public override void Init(MasterMenuController owner) {
            base.Init(owner);
            InitPlayButton();
        }

        /// <summary>
        /// Both flags are reset on every slide-in, but only a forward slide pops a new portrait. A
        /// portrait without a card gets a new one; one that already holds a card counts as centered
        /// at once. Either way _isCardCentered is set before this method returns.
        /// </summary>
        public override void PreSlideIn(Name prev, bool isBack) {
            base.PreSlideIn(prev, isBack);
            _isNewCard = false;
            _isCardCentered = false;
            if (!isBack) {
                _portrait = _portraitDepot.PopPortrait();
                if (null == _portrait.card) {
                    CreateNewCard();
                } else {
                    MarkCardCentered();
                }
            }
        }

        /// <summary>
        /// The order is required: the new card must be inside the portrait before the portrait
        /// moves to the table, and SlidePortrait reads _portrait.card, which PutNewCardInPortrait
        /// sets for new cards.
        /// </summary>
        public override void PostSlideIn(bool isBack) {
            base.PostSlideIn(isBack);
            PutNewCardInPortrait();
            PutPortraitOnTable();
            StartCoroutine(SlidePortrait());
        }

        public override void PostSlideOut(bool isBack) {
            base.PostSlideOut(isBack);

            if (null != _portrait) {
                Destroy(_portrait.gameObject);
                _portrait = null;
            }

            HidePlayButton();
        }

        /// <summary>
        /// Only a portrait that still lacks a card takes _newCard. SetParent with
        /// worldPositionStays true keeps the card where it spawned, so it can later tween to the
        /// portrait's origin. SetAsFirstSibling draws it behind the portrait's other children.
        /// </summary>
        void PutNewCardInPortrait() {
            if (null != _portrait && null == _portrait.card) {
                _newCard.rectTransform.SetParent(_portrait.rectTransform, true);
                _newCard.rectTransform.SetAsFirstSibling();
                _portrait.card = _newCard;
                _newCard = null;
            }
        }

        /// <summary>
        /// Moves the portrait under the table content, keeping its world position, and draws it
        /// above the other content. The default-route backlight is shown and then locked, so it
        /// stays lit but not interactive.
        /// </summary>
        void PutPortraitOnTable() {
            _portrait.rectTransform.SetParent(_content, true);
            _portrait.rectTransform.SetAsLastSibling();
            _inputZone.ShowBacklight(_inputZone.defaultRouteBacklight);
            _inputZone.defaultRouteBacklight.Lock();
        }

        void CreateNewCard() {
            _isNewCard = true;
            _newCard = InstantiateNewFreeCard();
            MarkCardCentered();
        }

        void MarkCardCentered() {
            _isCardCentered = true;
        }

        /// <summary>
        /// Once a card is marked centered, scales it to 1 over 0.25 s. After that and a further
        /// 0.25 s delay, the card tweens to anchored position zero while the portrait tweens to the
        /// depot's up point, both over 0.5 s. SetUpdate(true) runs every tween on unscaled time,
        /// and the play button is shown when the card's slide completes.
        /// </summary>
        IEnumerator SlidePortrait() {
            while (!_isCardCentered) {
                yield return null;
            }

            RectTransform cardTransform = _portrait.card.rectTransform;
            cardTransform.DOScale(1.0f, 0.25f).SetUpdate(true).OnComplete(delegate {
                StartCoroutine(CoroutineUtility.DelayedActionRealtime(delegate {
                    cardTransform.DOAnchorPos(Vector2.zero, kCardSlideInDuration, false).SetUpdate(true).OnComplete(ShowPlayButton);
                    _portrait.rectTransform.DOAnchorPos(_portraitDepot.portraitUpPoint.anchoredPosition, kCardSlideInDuration, false).SetUpdate(true);
                    
                    
                    // The slide sound plays only for a card created during this slide-in.
                    if (_isNewCard) {
                        _audioServer.Play(_cardSlideSoundContainer.randomClip, _cardSlideSoundVolume);
                    }
                    _isNewCard = false;
                }, kCardSlideInDuration * 0.5f));
            });
        }

        /// <summary>
        /// Locks this table, the owner and the play button's backlight before branching, so no
        /// further input reaches the menu while the load runs. Slots whose tutorial state is Done
        /// or Intro take the intro path; every other state loads the next scene directly.
        /// </summary>
        void OnPlayButtonClick() {
            LockInteraction();
            _owner.LockInteraction();
            _playButtonBacklight.Lock();

            SaveSlot slotData = SaveManager.I.GetSlot(_portrait.slotIndex);
            if (TutorialState.Done == slotData.tutorialState || TutorialState.Intro == slotData.tutorialState) {
                OnIntroSlotPlay(slotData);
            } else {
                OnGameProgressedSlotPlay();
            }
        }


        #region Slot Play
        void OnGameProgressedSlotPlay() {
            StartCoroutine(OnGameProgressedSlotPlayCoroutine());
        }

        /// <summary>
        /// Starts preloading the owner's target scene and fades the eclipse in with the transition
        /// preset. Only after the fade finishes does it stop ambience and load the scene. After
        /// post-load completes, the eclipse and owner are hidden and the table slider jumps to the
        /// ingame table.
        /// </summary>
        IEnumerator OnGameProgressedSlotPlayCoroutine() {
            SceneLoadManager sceneLoadManager = SceneLoadManager.I;
            SceneName nextScene = _owner.sceneLoader.sceneToLoad;
            sceneLoadManager. PreloadSceneAsync(nextScene); // Master --> Ingame
            UIEclipse eclipse = _owner.eclipse;
            EclipseHelper.Fade(eclipse, _transitionEclipsePreset);
            yield return eclipse.wait;
            _owner.ambienceAudioController.Stop();
            sceneLoadManager.LoadScene(nextScene);
            yield return sceneLoadManager.postloadAwait;
            eclipse.Hide();
            _owner.Hide(true, 0.0f, null);
            _owner.tableSlider.JumpToIngame();
        }


        void OnIntroSlotPlay(SaveSlot slotData) {
            LockInteraction();
            StartCoroutine(EmptySlotPlayCoroutine(slotData));
        }

        /// <summary>
        /// Preloads the target scene and starts it through the owner's scene loader while ambience
        /// fades out over 2.5 s. After the preload finishes and the extra one-second delay passes,
        /// the slot is set up and the menu slides away.
        /// </summary>
        IEnumerator EmptySlotPlayCoroutine(SaveSlot slotData) {
            SceneLoadManager sceneLoadManager = SceneLoadManager.I;
            SceneName nextScene = _owner.sceneLoader.sceneToLoad;
            sceneLoadManager.PreloadSceneAsync(nextScene);
            _owner.sceneLoader.StartScene();
            _owner.ambienceAudioController.Stop(2.5f);
            yield return SceneLoadManager.I.preloadAwait;
            yield return _introExtraSmoothDelay;
            StartEmptySlotGame(slotData);
        }

        /// <summary>
        /// The slot is created with the portrait card's color before that color is marked as
        /// occupied on the slot card controller.
        /// </summary>
        void StartEmptySlotGame(SaveSlot slotData) {
            UpdateSlotData(slotData);
            UseCardColor();
            _owner.owner.SlideDownAndHide();
        }

        void UseCardColor() {
            SlotCardColor color = _portrait.card.color;
            _owner.slotCardController.SetCardOccupation(color, true);
        }

        /// <summary>
        /// Asks SaveManager to create a slot with this slot's ID and the portrait card's color.
        /// </summary>
        void UpdateSlotData(SaveSlot slotData) {
            SlotCardColor color = _portrait.card.color;
            SaveManager.I.CreateSlot(slotData.slotID, color);
        }
        #endregion


        #region Play Button
        /// <summary>
        /// Registers the click handler once, during Init, and starts with the button scaled to zero
        /// and locked.
        /// </summary>
        void InitPlayButton() {
            SetPlayButtonCallback();
            HidePlayButton();
        }

        void SetPlayButtonCallback() {
            _playButtonBacklight.button.onClick.AddListener(OnPlayButtonClick);
        }

        /// <summary>
        /// Grows the button from zero scale with an OutBack ease on unscaled time. It becomes
        /// clickable, and its sound plays, only 0.25 s after the scale finishes, so no click is
        /// accepted mid-animation.
        /// </summary>
        void ShowPlayButton() {
            Button playButton = _playButtonBacklight.button;
            _playButtonTween = playButton.transform
                .DOScale(1.0f, kPlayButtonShowDuration)
                .SetUpdate(true)
                .SetEase(Ease.OutBack)
                .OnKill(delegate { _playButtonTween = null; })
                .OnComplete(delegate {
                    StartCoroutine(CoroutineUtility.DelayedActionRealtime(delegate {
                        _playButtonBacklight.Unlock();
                        _audioServer.Play(_playButtonSound, _playButtonVolume);
                    }, kPlayButtonInteractableDelay));
                });
        }

        /// <summary>
        /// Kills any running show tween first so it cannot scale the button back up after it has
        /// been hidden; zero scale hides it and Lock blocks clicks.
        /// </summary>
        void HidePlayButton() {
            TweenUtility.KillSafe(_playButtonTween);
            _playButtonBacklight.button.transform.localScale = Vector3.zero;
            _playButtonBacklight.Lock();
        }
        #endregion


        #region Utility
        /// <summary>
        /// Clones a random free card from the slot card controller under the spawn point; the
        /// clone, not the source card, goes to the portrait.
        /// </summary>
        MasterMenuSlotCard InstantiateNewFreeCard() {
            return Object.Instantiate(_owner.slotCardController.GetRandomFreeCard(), _cardSpawnPoint);
        }
        #endregion
    }
}
