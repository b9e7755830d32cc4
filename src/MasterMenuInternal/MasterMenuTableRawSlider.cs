/*
 * Per-group table navigation: the generic subclass collects tables of one type under the owner's
 * table root, and the base keeps an ordered list of supported names plus the current index in it.
 * Init must run first, and SlideToPrimaryTable builds the list that SlideTo, SlideLeft and
 * SlideRight depend on. Each move asks the owner's MasterMenuTableSlider to perform the slide and
 * only then updates the index and the top arrow buttons.
 */
using DALRITRO.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MasterMenuInternal
{
    public abstract class MasterMenuTableRawSlider<T> : MasterMenuTableRawSlider where T : MasterMenuRawTable
    {
        protected T[] _tables;

        protected override void CaptureTables()
        {
            // Passing true includes tables on inactive objects, so the whole group is captured
            // once at Init.
            _tables = _owner.tableRoot.GetComponentsInChildren<T>(true);
        }

        protected override void CaptureSupportedTables()
        {
            _primaryTable = primaryTable;
            _supportedTables = new List<MasterMenuTable.Name>(_tables.Length);
            foreach (T table in _tables)
            {
                // Only tables active and enabled right now count, so the list can change each time
                // it is rebuilt.
                if (table.isActiveAndEnabled)
                    _supportedTables.Add(table.name);
            }
        }
    }

    public abstract class MasterMenuTableRawSlider : MonoBehaviour
    {
        protected abstract MasterMenuTable.Name primaryTable { get; }

        protected MasterMenuController _owner;
        protected List<MasterMenuTable.Name> _supportedTables;
        protected MasterMenuTable.Name _primaryTable;
        protected int _tableIndex;

        protected abstract void CaptureTables();

        protected abstract void CaptureSupportedTables();

        public virtual void Init(MasterMenuController owner)
        {
            _owner = owner;
            CaptureTables();
        }

        public void SlideToPrimaryTable()
        {
            CaptureSupportedTables();
            SlideTo(_primaryTable, true);
        }

        public void SlideTo(MasterMenuTable.Name name, bool storePrevback = false)
        {
            // Names outside the supported list are ignored without sliding.
            int index = _supportedTables.IndexOf(name);
            if (index < 0)
            {
                string[] tableNames = Array.ConvertAll(_supportedTables.ToArray(), x => x.ToName() );
                string all = string.Join("\n\t", tableNames);
                return;
            }

            _tableIndex = index;
            var direction = GetSlideDirection(name);

            if (_owner.tableSlider.SlideTo(name, direction, storePrevback))
            {
                UpdateButtonsVisibility();
            }
        }

        /// <summary>
        /// Moves to the previous entry with a left-to-right slide; the index changes only if the
        /// slider accepted, which it refuses while a slide is running.
        /// </summary>
        public void SlideRight()
        {
            if (_tableIndex <= 0)
            {
                return;
            }

            var name = _supportedTables[_tableIndex - 1];
            if (TryToSlide(name, MasterMenuTable.SlideDirection.LeftToRight))
            {
                _tableIndex--;
                UpdateButtonsVisibility();
            }
        }

        public void SlideLeft()
        {
            if (_tableIndex >= _supportedTables.Count - 1)
            {
                return;
            }

            var name = _supportedTables[_tableIndex + 1];
            if (TryToSlide(name, MasterMenuTable.SlideDirection.RightToLeft))
            {
                _tableIndex++;
                UpdateButtonsVisibility();
            }
        }

        /// <summary>
        /// The left arrow hides at index 0 and the right arrow at the last index; e.g. 3 tables at
        /// index 1 show both.
        /// </summary>
        protected void UpdateButtonsVisibility()
        {
            var topArrowsController = _owner.topArrowsController;

            if (_tableIndex <= 0) { topArrowsController.HideLeft(); }
            else { topArrowsController.ShowLeft(); }

            if (_tableIndex >= _supportedTables.Count - 1) { topArrowsController.HideRight(); }
            else { topArrowsController.ShowRight(); }
        }

        protected bool TryToSlide(MasterMenuTable.Name name, MasterMenuTable.SlideDirection direction)
        {
            return _owner.tableSlider.SlideTo(name, direction, false);
        }

        /// <summary>
        /// Example: current index 2 with the next table at 4 slides right-to-left, next at 1 slides
        /// left-to-right, and an equal index also gives right-to-left.
        /// </summary>
        protected MasterMenuTable.SlideDirection GetSlideDirection(MasterMenuTable.Name next)
        {
            int nextIndex = _supportedTables.IndexOf(next);
            if (_tableIndex <= nextIndex)
            {
                return MasterMenuTable.SlideDirection.RightToLeft;
            }

            return MasterMenuTable.SlideDirection.LeftToRight;
        }
    }
}
