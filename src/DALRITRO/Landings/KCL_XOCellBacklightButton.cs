/*
 * A world backlight button for an XO cell that keeps its tip hidden while a piece occupies the
 * cell. Setting hasPiece hides or shows the tip, and EnableTip does nothing while a piece is
 * present.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class KCL_XOCellBacklightButton : WorldBacklightButton
    {
        private bool _hasPiece;

        public bool hasPiece
        {
            get
            {
                return _hasPiece;
            }
            set
            {
                _hasPiece = value;

                if (value)
                    DisableTip();
                else
                    EnableTip();
            }
        }

        public override void EnableTip()
        {
            if (!_hasPiece)
            {
                base.EnableTip();
            }
        }
    }
}
