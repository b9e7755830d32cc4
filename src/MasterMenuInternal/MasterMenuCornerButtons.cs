/*
 * Implements the corner buttons. The back button keeps a stack of visited tables, and GoBack
 * slides to the most recent one in the direction opposite the active table's slide. An entry is
 * removed only after the slide succeeds.
 */
using Rewired;

using DALRITRO;
using DALRITRO.Utilities;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace MasterMenuInternal
{
    public class MasterMenuBackButton : MasterMenuBaseCornerButton
    {
        private Stack<MasterMenuTable.Name> _tables = new Stack<MasterMenuTable.Name>(15);

        public void Store(MasterMenuTable.Name tableName)
        {
            // Consecutive repeats are skipped: Store(A), Store(A), Store(B) leaves the stack as A,
            // B.
            if(_tables.Count == 0 || (_tables.Count > 0 && _tables.Peek() != tableName))
            {
                _tables.Push(tableName);
            }
        }

        public void GoBack()
        {
            bool hasAnyTable = _tables.Count > 0;
            // With an empty history it still tries to slide to the default table name.
            MasterMenuTable.Name tableName = hasAnyTable ? _tables.Peek() : default(MasterMenuTable.Name);
            MasterMenuTable.SlideDirection slideDirection = TableHelper.ReverseSlideDirection(_tableSlider.activeTable.slideDirection);
            bool isSlideToSuccceeded = _tableSlider.SlideTo(tableName, slideDirection);
            // A failed slide keeps the entry, so the next GoBack retries the same table.
            if (isSlideToSuccceeded && hasAnyTable)
            {
                _tables.Pop();
            }
        }

        public void Clear()
        {
            if(_tables.Count > 0)
            {
                _tables.Clear();
            }
        }
    }

    public class MasterMenuOptionsButton : MasterMenuBaseCornerButton { }
}
