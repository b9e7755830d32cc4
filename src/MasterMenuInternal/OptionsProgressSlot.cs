/*
 * A save slot on the progress options table that can be cleared. Selecting a slot with progress
 * opens the clearing popup, whose confirm and cancel buttons get this slot's handlers. Selecting
 * an empty slot shakes its portrait. From the selection on, _isLocked blocks further selection
 * until one of these happens: the shake ends, the popup is cancelled, or, after confirming, the
 * card has slid off and the slot is rebuilt. Confirming clears the save at once while the card
 * animation runs on.
 */
namespace MasterMenuInternal {
  using DG.Tweening;
  using DALRITRO.Utilities;
  using UnityEngine;

  public class OptionsProgressSlot : BaseSlot {
    protected override MasterMenuTable owner {
      get {
        return _owner;
      }
    }
    
    /// <summary>
    /// The order matters: the popup binds actions to its buttons in list order, confirm first and
    /// then cancel.
    /// </summary>
    public OptionsProgressSlot() {
      kConfirmationButtonActions = new System.Action[] {
          OnConfirm,
          OnCancel,
      };
      kForbiddenButtonActions = new System.Action[] {
          OnCancel,
      };
    }

    public void Init(OptionsProgressTable owner, int index, MasterMenuSlotCardContainer cardPrefabContainer, MasterMenuAvatarContainer avatarContainer, MasterMenuPopupController popupController) {
      _owner = owner;
      _audioServer = owner.owner.audioController.server;
      _popupController = popupController;
      base.Init(index, cardPrefabContainer, avatarContainer);
    }

    public override void Select() {
      if (_isLocked) {
        return;
      }
      
      _isLocked = true;
      // Any tutorial state other than None counts as progress worth clearing.
      if (_slotData.tutorialState != TutorialState.None) {
        ConfirmClearing();
      }
      else {
        ShakeEmptySlot();
      }
    }

    protected override void OnBacklightShown() {
      base.OnBacklightShown();
      _owner.owner.decorationController.Open(_biomeName, false);
    }

    private void ShakeEmptySlot() {
      _portrait.rectTransform.MakeOscillationSequence(new Vector3(0, 0, 15), 5, 0.5f).SetUpdate(true).OnComplete(() => {
        Unlock();
        HideBacklightOnMobile();
      });
    }

    private void ConfirmClearing() {
      _popupController.Open(MasterMenuPopup.Name.SlotClearing, kConfirmationButtonActions);
    }

    private void InformClearingIsForbidden() {
      _popupController.Open(MasterMenuPopup.Name.SlotClearingForbidden, kForbiddenButtonActions);
    }

    private void OnConfirm() {
      _popupController.Close(false);
      DropCard();
      // ClearSlot reads _card for its colour while it is still the old card; ReinitSlot runs only
      // when the drop tween completes.
      ClearSlot();
    }

    private void OnCancel() {
      _popupController.Close(false);
      Unlock();
    }

    private void ClearSlot() {
      Unsubscribe();
      SaveManager.I.ClearSlot(_index);
      Subscribe();
      
      FreeCardColor();
    }

    private void OnCardDrop() {
      Unlock();
      ReinitSlot();
      _owner.owner.decorationController.Open(_biomeName, true);
    }

    private void FreeCardColor() {
      var cardColor = _card.color;
      _owner.owner.slotCardController.SetCardOccupation(cardColor, false);
    }

    private void DropCard() {
      var portraitTransform = _portrait.rectTransform;
      var cardTransform = _portrait.card.rectTransform;
      // The portrait dips 5 units and comes back, after delays of 0.32 s and then 0.25 s. The card
      // drops 90 units over 1.4 s after a 0.52 s delay, so OnCardDrop fires about 1.92 s in.
      var prevPortraitY = portraitTransform.anchoredPosition.y;
      var extendedPortraitY = prevPortraitY + -5;
      const float kCardScaleDelay = 0;
      var portraitSequence = DOTween.Sequence().SetUpdate(true);
      portraitSequence.Append(portraitTransform.DOAnchorPosY(extendedPortraitY, kScaleDuration).SetDelay(kCardScaleDelay + 0.32f).SetEase(Ease.InBack));
      portraitSequence.Append(portraitTransform.DOAnchorPosY(prevPortraitY, kScaleDuration).SetDelay(kCardScaleDelay + 0.25f));
      // The clip and volume are picked now, before the tween, and the sound plays when the card
      // starts moving.
      var soundClip = _owner.cardSlideSoundContainer.randomClip;
      var soundVolume = _owner.cardSlideSoundVolume;
      var extendedCardY = cardTransform.anchoredPosition.y + -90;
      const float kDuration = 0.52f;
      cardTransform.DOAnchorPosY(extendedCardY, 1.4f).SetDelay(kDuration).SetUpdate(true).OnStart(() => {
        _audioServer.Play(soundClip, soundVolume);
      }).OnComplete(OnCardDrop);
    }

    private void HideBacklightOnMobile() {
      if ((!ApplicationUtility.isMobile)) {
        return;
      }
      
      _portrait.backlight.Hide();
    }

    private void Unlock() {
      _isLocked = false;
    }

    private readonly System.Action[] kConfirmationButtonActions;

    private readonly System.Action[] kForbiddenButtonActions;

    private OptionsProgressTable _owner;

    private UIAudioServer _audioServer;

    private MasterMenuPopupController _popupController;

    private bool _isLocked;
  }
}
