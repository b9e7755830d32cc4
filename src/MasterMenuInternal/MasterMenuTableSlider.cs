/*
 * Central slide controller for the master menu. Init records the left, centre and right marker
 * positions in both table-root and window space, registers every enabled table by name and picks a
 * starting table. A slide request first asks the outgoing table through InformSlideIntent. If that
 * table refuses, the slide is stacked until ContinuePostponedSlide or CancelPostponedSlide is
 * called with its name. An accepted slide moves the incoming table to centre, parks the outgoing
 * one at a side point and tweens the window back to centre, or finishes at once when it is instant
 * or no table is active. isSliding blocks new requests until completion swaps _activeTable.
 */
using DG.Tweening;
using Localization;
using DALRITRO.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MasterMenuInternal
{
    public class MasterMenuTableSlider : MonoBehaviour
    {
        public MasterMenuTable activeTable => _activeTable;

        /// <summary>
        /// Returns null for names never registered, including tables whose component was disabled
        /// at Init.
        /// </summary>
        public MasterMenuTable this[MasterMenuTable.Name name]
        {
            get
            {
                MasterMenuTable result = null;
                _tables.TryGetValue(name, out result);
                return result;
            }
        }

        public void Init(MasterMenuController owner, MasterMenuBackButton backButton)
        {
            _owner = owner;
            _backButton = backButton;

            // Positions and tables must be captured before ResetTable, which looks tables up and
            // moves them to the stored centre.
            CaptureTablePoolPositions();
            CaptureWindowPositions();
            CaptureAllTables();
            ResetTable(MasterMenuResetMode.Auto);
        }

        public void ResetTable(MasterMenuResetMode mode)
        {
            switch (mode)
            {
                case MasterMenuResetMode.Auto:
                    ResetTableAutoMode();
                    break;
                case MasterMenuResetMode.InGame:
                    // InGame stores the previous table for the back button; JourneySelection does
                    // not.
                    SlideTo(MasterMenuTable.Name.Ingame, MasterMenuTable.SlideDirection.Instant, true, false);
                    break;
                case MasterMenuResetMode.JourneySelection:
                    SlideTo(MasterMenuTable.Name.JourneySelection, MasterMenuTable.SlideDirection.Instant, false, false);
                    break;
            }
        }

        public void PreShowActiveTable()
        {
            if (null != _activeTable)
            {
                _activeTable.PreShow();
            }
        }

        public void PostHideActiveTable()
        {
            if (null != _activeTable)
            {
                _activeTable.PostHide();
            }
        }

        public void JumpToIngame()
        {
            // Jumps without a back entry and then clears any stored back history.
            SlideTo(MasterMenuTable.Name.Ingame, MasterMenuTable.SlideDirection.Instant, false);
            _owner.cornerButtonsController.backButton.Clear();
        }

        public bool SlideTo(
            MasterMenuTable.Name name,
            MasterMenuTable.SlideDirection? direction = null,
            bool storePrevBack = true,
            bool isBack = false)
        {
            // Returns false only while a tween runs; unknown names, the current table and
            // postponed slides all still return true.
            if (isSliding) { return false; }

            MasterMenuTable table = this[name];

            if (null != table)
            {
                if (table == _activeTable) { return true; }

                TryToSlide(table, direction, storePrevBack, isBack);
            }

            return true;
        }

        public void UpdateStaticControls()
        {
            _owner.cornerButtonsController.UpdateVisibility(activeTable);
            _owner.topArrowsController.UpdateVisibility(_activeTable);
        }

        public void ContinuePostponedSlide(MasterMenuTable.Name callerName)
        {
            // Only the slide on top of the stack can be continued or cancelled, and only with the
            // name of the table that postponed it.
            if (!CheckPostponedSlideOrder(callerName)) { return; }

            _postponedSlide.Pop().action();
        }

        public void CancelPostponedSlide(MasterMenuTable.Name callerName)
        {
            if (!CheckPostponedSlideOrder(callerName)) { return; }

            _postponedSlide.Pop();
        }

        private bool CheckPostponedSlideOrder(MasterMenuTable.Name callerName)
        {
            if (_postponedSlide.Count == 0)
            {
                return false;
            }

            if (_postponedSlide.Peek().name != callerName)
            {
                return false;
            }

            return true;
        }

        private void TryToSlide(
            MasterMenuTable nextTable,
            MasterMenuTable.SlideDirection? direction,
            bool storePrevBack,
            bool isBack)
        {
            // With no active table the slide runs at once; otherwise the outgoing table is told
            // the target and whether this is a back move, and it may refuse.
            if (null == _activeTable || (null != _activeTable && _activeTable.InformSlideIntent(nextTable.name, isBack)))
            {
                SlideToInternal(nextTable, direction, storePrevBack, isBack);
                return;
            }

            PostponeSlide(nextTable, direction, storePrevBack, isBack);
        }

        private void PostponeSlide(
            MasterMenuTable nextTable,
            MasterMenuTable.SlideDirection? direction,
            bool storePrevBack,
            bool isBack)
        {
            // The closure keeps the original arguments, and the entry is keyed by the outgoing
            // table's name; because this is a stack, the newest postponement must be resolved
            // first.
            _postponedSlide.Push(
                new PostponedSlide()
                {
                    name = _activeTable.name,
                    action = () => SlideToInternal(nextTable, direction, storePrevBack, isBack)
                }
            );
        }

        private void SlideToInternal(
            MasterMenuTable nextTable,
            MasterMenuTable.SlideDirection? direction = null,
            bool storePrevBack = true,
            bool isBack = false)
        {
            // Unity's bool conversion treats a destroyed active table as missing, which gives
            // NONE.
            MasterMenuTable.Name prevName =
                (bool)_activeTable ? _activeTable.name : MasterMenuTable.Name.NONE;
            // A null direction falls back to the incoming table's own default.
            MasterMenuTable.SlideDirection dir = direction ?? nextTable.slideDirection;
            bool instant = MasterMenuTable.SlideDirection.Instant == dir;

            Position position = GetPosition(dir);

            nextTable.JumpToPosition(_tableRootPositions[(int)Position.Center]);
            nextTable.PreSlideIn(prevName, isBack);
            _owner.topArrowsController.UpdateVisibility(nextTable);

            _owner.slideAudioController.Play(dir);

            // The back entry is stored before the slide starts, for instant slides too.
            if (storePrevBack && null != _activeTable)
            {
                _backButton.Store(_activeTable.name);
            }

            if (!instant && null != _activeTable)
            {
                _activeTable.PreSlideOut();
                _activeTable.JumpToPosition(_tableRootPositions[(int)position]);
                window.anchoredPosition = _windowPositions[(int)position];
                // SetUpdate(true) runs the 0.5 s tween on unscaled time, so it plays even at time
                // scale zero; completion waits for OnComplete.
                window.DOAnchorPos(_windowPositions[(int)Position.Center],0.5f).SetUpdate(true)
                    .OnComplete(() => OnSlideComplete(nextTable, isBack));

                isSliding = true;
            }
            else
            {
                // Instant or first slide: the window is centred and completion runs synchronously
                // inside this call.
                window.anchoredPosition = _windowPositions[(int)Position.Center];
                OnSlideComplete(nextTable);
            }
        }

        private void ResetTableAutoMode()
        {
            SceneName curScene = SceneLoadManager.I.currentSceneName;
            // With no scene loaded the menu starts on journey selection without a back entry;
            // otherwise it starts in game.
            if (curScene == SceneName.NONE)
            {
                SlideTo(MasterMenuTable.Name.JourneySelection, MasterMenuTable.SlideDirection.Instant, false);
                return;
            }

            SlideTo(MasterMenuTable.Name.Ingame, MasterMenuTable.SlideDirection.Instant);
        }

        /// <summary>
        /// Order matters: the old table is reset and told it slid out before _activeTable switches
        /// and the new table is told it slid in, and isSliding is cleared last.
        /// </summary>
        private void OnSlideComplete(MasterMenuTable nextTable, bool isBack = false)
        {
            _owner.cornerButtonsController.UpdateVisibility(nextTable);

            if (null != _activeTable)
            {
                _activeTable.ResetPosition();
                _activeTable.PostSlideOut(isBack);
            }

            _activeTable = nextTable;
            _activeTable.PostSlideIn(isBack);
            isSliding = false;
        }

        private void CaptureAllTables()
        {
            // Searches inactive objects too but registers only enabled components; Dictionary.Add
            // throws ArgumentException if two tables share a name.
            MasterMenuTable[] tables = _owner.tableRoot.GetComponentsInChildren<MasterMenuTable>(true);

            foreach (MasterMenuTable table in tables)
            {
                if (table.enabled)
                {
                    _tables.Add(table.name, table);
                    table.Init(_owner);
                }
            }
        }

        private void CaptureTablePoolPositions()
        {
            Transform t = _owner.tableRoot;
            // Converts the three marker world positions into table-root local space, later used
            // with JumpToPosition.
            _tableRootPositions[(int)Position.Left] = t.InverseTransformPoint(leftPoint.position);
            _tableRootPositions[(int)Position.Right] = t.InverseTransformPoint(rightPoint.position);
            _tableRootPositions[(int)Position.Center] = t.InverseTransformPoint(centerPoint.position);
        }

        private void CaptureWindowPositions()
        {
            // The same markers in window space feed anchoredPosition; the z component is dropped
            // on conversion to Vector2.
            _windowPositions[(int)Position.Left] = window.InverseTransformPoint(leftPoint.position);
            _windowPositions[(int)Position.Right] = window.InverseTransformPoint(rightPoint.position);
            _windowPositions[(int)Position.Center] = window.InverseTransformPoint(centerPoint.position);
        }

        /// <summary>
        /// LeftToRight maps to Right; RightToLeft, Instant and any other value map to Left.
        /// </summary>
        private Position GetPosition(MasterMenuTable.SlideDirection direction)
        {
            switch (direction)
            {
                case MasterMenuTable.SlideDirection.LeftToRight:
                    return Position.Right;
                default:
                    return Position.Left;
            }
        }

        /// <summary>
        /// Arrow button callbacks forward to the active table's own raw slider, which keeps the
        /// per-group index.
        /// </summary>
        public void Callback_SlideLeft()
        {
            if (_activeTable != null)
            {
                _activeTable.tableSlider.SlideLeft();
            }
        }

        public void Callback_SlideRight()
        {
            if (_activeTable != null)
            {
                _activeTable.tableSlider.SlideRight();
            }
        }

        #region Nested

        /// <summary>
        /// COUNT sizes the two position arrays, which Left, Center and Right index.
        /// </summary>
        private enum Position { Left, Center, Right, COUNT }

        private struct PostponedSlide { public MasterMenuTable.Name name; public Action action; }

        #endregion

        #region Fields

        [SerializeField] private RectTransform window;
        [SerializeField] private Transform leftPoint;
        [SerializeField] private Transform centerPoint;
        [SerializeField] private Transform rightPoint;

        private MasterMenuController _owner;
        private MasterMenuBackButton _backButton;
        private Dictionary<MasterMenuTable.Name, MasterMenuTable> _tables = new Dictionary<MasterMenuTable.Name, MasterMenuTable>(15);
        private Stack<PostponedSlide> _postponedSlide = new Stack<PostponedSlide>();
        private MasterMenuTable _activeTable;
        private Vector2[] _tableRootPositions = new Vector2[(int)Position.COUNT];
        private Vector2[] _windowPositions = new Vector2[(int)Position.COUNT];
        /// <summary>
        /// True from the start of an animated slide until OnSlideComplete.
        /// </summary>
        private bool isSliding;

        #endregion
    }
}
