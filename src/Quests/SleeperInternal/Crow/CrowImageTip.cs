/*
 * Shows a tip sprite chosen for the current input type, visible only while it has a sprite and is
 * enabled. Its width is fitted to the sprite's aspect at the layout's preferred height.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Quests.SleeperInternal.Crow
{
    public class CrowImageTip : BaseImageTip
    {
        [SerializeField] private TipContainer _tipContainer;
        [SerializeField] private LayoutElement _layoutElement;

        protected override void UpdateInputTypeInternal(InputType inputType)
        {
            SetSprite(_tipContainer.GetSprite(inputType));
        }

        protected override void OnOmittedStateChanged()
        {
        }

        public override void Enable(bool isEnabled)
        {
            _isEnabled = isEnabled;

            SetGameObjectActive(isEnabled);
        }

        /// <summary>
        /// SetActive and SetPassive only record the flag; visibility is left to Enable and
        /// SetSprite.
        /// </summary>
        public override void SetActive()
        {
            _isActive = true;
        }

        public override void SetPassive()
        {
            _isActive = false;
        }

        private void SetSprite(Sprite sprite)
        {
            CaptureRenderer();

            _image.sprite = sprite;

            SetGameObjectActive((null != sprite) && _isEnabled);

            if(sprite != null)
            {
                Rect spriteRect = sprite.rect;

                float aspect = spriteRect.width / spriteRect.height;

                // Example: a 200 by 100 sprite with a preferred height of 40 gives a preferred
                // width of 80.
                _layoutElement.preferredWidth = aspect * _layoutElement.preferredHeight;
            }
        }
    }
}
