/*
 * Ties one menu slot to one save slot index, rebuilding its card whenever the save manager reports
 * a change to that slot. Init must run first: it stores the index and containers, subscribes to
 * the static save events, hooks the portrait backlight to a scale tween, then builds the slot.
 * InitSlot removes any previous card, reloads the save data, and creates a card and avatar only
 * for slots whose tutorial has started. OnDestroy removes the static subscriptions.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace MasterMenuInternal
{
    public abstract class BaseSlot : MonoBehaviour
    {
        // ----------------------------------------------------------------------
        
        protected const float kScaleDuration = .2f;
        protected const float kScaleOnHighlight = 1.1f;
        
        // ----------------------------------------------------------------------

        [SerializeField] protected MasterMenuCharacterPortrait _portrait;
        
        protected SaveSlot _slotData;
        /// <summary>
        /// Stays -1 until Init assigns the slot index.
        /// </summary>
        protected int _index = -1;
        protected BiomeName _biomeName;
        protected MasterMenuSlotCardContainer _cardPrefabContainer;
        protected MasterMenuAvatarContainer _avatarContainer;
        protected MasterMenuSlotCard _card;
        protected Tween _scaleTweener;

        protected abstract MasterMenuTable owner { get; }

        public abstract void Select();

        // --------------------------------------------------

        private void OnDestroy()
        {
            Unsubscribe();
        }

        // ----------------------------------------------------------------------

        public virtual void Init(int index, MasterMenuSlotCardContainer cardPrefabContainer, MasterMenuAvatarContainer avatarContainer)
        {
            _index = index;
            _cardPrefabContainer = cardPrefabContainer;
            _avatarContainer = avatarContainer;

            _portrait.Init(index);
            
            Subscribe();
            
            InitBacklight();
            InitSlot(index);
        }

        public virtual void InitSlot(int index)
        {
            // Save events send the affected index to every subscribed slot, so each slot ignores
            // other indices; slot 2 does nothing on a created event for slot 0.
            if (_index != index)
            {
                return;
            }

            // The old card is destroyed first so a rebuild never leaves two cards under the
            // portrait.
            if (null != _card)
            {
                Destroy(_card.gameObject);
                _card = null;
            }

            UpdateBiome();

            // Slots whose tutorial has not started get no card, so _card stays null and
            // UpdateAvatar does nothing.
            if (_slotData.tutorialState != TutorialState.NotStarted)
            {
                InitCard();
                UpdateAvatar();
            }
        }

        public void UpdateAvatar()
        {
            if (null != _card)
            {
                _card.SetAvatar(_avatarContainer, _index);
            }
        }

        public void ReinitSlot()
        {
            InitSlot(_index);
        }

        // ----------------------------------------------------------------------
        
        protected virtual void InitBacklight()
        {
            var backlight = _portrait.backlight;
            backlight.onShow += OnBacklightShown;
            backlight.onHide += OnBacklightHidden;
        }
        
        protected virtual void OnBacklightShown()
        {
            ScaleSlot(kScaleOnHighlight);
        }
        
        protected virtual void OnBacklightHidden()
        {
            ScaleSlot(1);
        }
        
        protected virtual void ScaleSlot(float scale)
        {
            // The running tween is killed first so quick show/hide changes don't fight;
            // SetUpdate(true) runs the tween on unscaled time, so it still plays while the time
            // scale is 0.
            _scaleTweener.KillSafe(false);
            _scaleTweener = _portrait.rectTransform.DOScale(scale, kScaleDuration).SetUpdate(true);
        }

        // ----------------------------------------------------------------------

        protected void UpdateBiome()
        {
            _slotData = SaveManager.I.GetSlot(_index);
            _biomeName = _slotData.biomeName;
        }

        // ----------------------------------------------------------------------

        protected void Subscribe()
        {
            SaveManager.onSaveSlotCleared += InitSlot;
            SaveManager.onSaveSlotCreated += InitSlot;
            // This event carries no index, so ReinitSlot reuses the stored _index.
            SaveManager.onSaveSlotChanged += ReinitSlot;
        }
        
        protected void Unsubscribe()
        {
            SaveManager.onSaveSlotCleared -= InitSlot;
            SaveManager.onSaveSlotCreated -= InitSlot;
            SaveManager.onSaveSlotChanged -= ReinitSlot;
        }

        // ----------------------------------------------------------------------

        private void InitCard()
        {
            SlotCardColor color = _slotData.cardColor;
            MasterMenuSlotCard cardPrototype = _cardPrefabContainer[color];
            _card = Instantiate(cardPrototype, _portrait.rectTransform, false);
            // Moving the card to the first sibling draws it behind the portrait's other UI
            // children.
            _card.transform.SetAsFirstSibling();
            _portrait.card = _card;
            // Reaches the slot card controller through the owning table's owner and marks this
            // card color as in use.
            owner.owner.slotCardController.SetCardOccupation(color, true);
        }
    }
}
