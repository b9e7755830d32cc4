/*
 * Simple backlight for a shop shelf. After a successful Show that was not triggered by pointer
 * hover, it centres the shelf through its assigned scroll helper.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Shops
{
    public class ShopShelfUIBacklightSimple : UIBacklightSimple
    {
        [SerializeField]
        private RectTransform _shelfRectTransform;
        private ScrollRectHelper _centerer;
        public ScrollRectHelper centerer
        {
            get { return _centerer; }
            set { _centerer = value; }
        }

        public override bool Show()
        {
            if (base.Show())
            {
                // No scrolling happens while the centerer is still null or when the pointer caused
                // the highlight.
                if (false == _isPointerEnter && null != _centerer)
                {
                    _centerer.CenterOnItem(_shelfRectTransform, 0.3f, 0f, false, 0.5f);
                }
                return true;
            }

            return false;
        }
    }
}
