/*
 * Extends the base slot with showing, hiding and selection for the journey selection table. On
 * selection it locks the table, selects the save slot, schedules its scene, and animates a copy of
 * the portrait into the depot while the slider moves to the character confirmation table.
 * Highlighting also opens the biome decoration and plays ambience for the slot.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MasterMenuInternal
{
    public class JourneySelectionSlot : BaseSlot
    {
        // ----------------------------------------------------------------------
                
        MasterMenuTableSlider _tableSlider;
        JourneySelectionTable _owner;

        protected override MasterMenuTable owner => _owner;
        
        // ----------------------------------------------------------------------
                
        public void Init(int index, JourneySelectionTable owner, MasterMenuSlotCardContainer cardPrefabContainer, MasterMenuAvatarContainer avatarContainer)
        {
            _owner = owner;
            // The owner must be set before base Init, because InitCard reaches the slot card
            // controller through owner.
            _tableSlider = _owner.owner.tableSlider;
            Init(index, cardPrefabContainer, avatarContainer);
        }

        // ----------------------------------------------------------------------
                
        public void ResetSlot()
        {
            // Shows the portrait again after TranslatePortraitToTable hid it and reloads save
            // data, without rebuilding the card.
            _portrait.gameObject.SetActive(true);
            UpdateBiome();
        }

        public void Show()
        {
            base.gameObject.SetActive(true);
        }

        public void Hide()
        {
            base.gameObject.SetActive(false);
        }

        // ----------------------------------------------------------------------

        public override void Select()
        {
            _owner.Lock();

            SaveManager.I.SelectSlot(_slotData.slotID, false);
            _owner.owner.sceneLoader.ScheduleScene(_slotData);
            
            // Both paths go to the character confirmation table; a new slot's copy lands on the
            // depot center point, an existing slot's copy on the up point.
            if (_slotData.tutorialState == TutorialState.NotStarted)
            {
                SelectNewSlot();
            }
            else
            {
                SelectExistingSlot();
            }
        }

        private void SelectNewSlot()
        {
            TranslatePortraitToTable(_owner.portraitDepot.portraitCenterPoint.anchoredPosition, MasterMenuTable.Name.CharacterConfirmation);
        }
        
        private void SelectExistingSlot()
        {
            TranslatePortraitToTable(_owner.portraitDepot.portraitUpPoint.anchoredPosition, MasterMenuTable.Name.CharacterConfirmation);
        }

        private void TranslatePortraitToTable(Vector2 depotPosition, MasterMenuTable.Name targetTableName)
        {
            _portrait.backlight.Lock();

            MasterMenuPortraitDepot depot = _owner.portraitDepot;
            MasterMenuCharacterPortrait portraitCopy = _portrait.Copy(depot.rectTransform);
            depot.PushPortrait(portraitCopy);

            // The original is hidden and set back to scale 1, so it appears at normal size when
            // ResetSlot shows it again.
            _portrait.gameObject.SetActive(false);
            _portrait.rectTransform.localScale = Vector3.one;

            var portraitCopyTransform = portraitCopy.rectTransform;
            float scaleDiff = portraitCopyTransform.localScale.x;
            // Distance from the copy's x scale to the highlight scale; a copy at 1.0 gives 0.1, so
            // it first pops to 1.1, while a copy already at 1.1 moves at once.
            float scaleDelta = kScaleOnHighlight - scaleDiff;

            Action MoveToDepot = () =>
            {
                _tableSlider.SlideTo(targetTableName);
                // Slides the table, moves the copy to the depot point over 0.5 seconds of unscaled
                // time, then scales it back to 1.
                portraitCopyTransform.DOAnchorPos(depotPosition, 0.5f)
                    .SetUpdate(true)
                    .OnComplete(() => portraitCopyTransform.DOScale(1, kScaleDuration).SetUpdate(true));
            };

            if (scaleDelta > 0.001f)
            {
                portraitCopyTransform.DOScale(kScaleOnHighlight, kScaleDuration)
                    .SetEase(Ease.OutBack)
                    .SetUpdate(true)
                    .OnComplete(delegate
                    {
                        // Waits 0.25 seconds of real time after the pop before moving.
                        StartCoroutine(CoroutineUtility.DelayedActionRealtime(MoveToDepot, 0.25f));
                    });
            }
            else
            {
                MoveToDepot();
            }
        }

        // ----------------------------------------------------------------------

        protected override void OnBacklightShown()
        {
            // Keeps the base highlight scaling, then uses the biome name and save data that
            // UpdateBiome loaded.
            base.OnBacklightShown();
            _owner.owner.decorationController.Open(_biomeName, true);
            _owner.owner.ambienceAudioController.Play(_slotData);
        }
    }
}
