/*
 * Groups the back and options corner buttons under one canvas group. Lock disables the group and
 * both buttons. Unlock re-enables the group but unlocks only the buttons the given table shows, so
 * a button hidden for that table stays locked. UpdateVisibility shows or hides each button from
 * the same table flags.
 */
using UnityEngine;

namespace MasterMenuInternal
{
    public class MasterMenuCornerButtonsController : MonoBehaviour
    {
        [SerializeField] MasterMenuBackButton _backButton   = null;
        [SerializeField] MasterMenuOptionsButton _optionsButton = null;
        [SerializeField] CanvasGroup _canvasGroup           = null;

        public MasterMenuBackButton backButton { get { return _backButton; } }
        public MasterMenuOptionsButton optionsButton { get { return _optionsButton; } }

        /// <summary>
        /// Both buttons get the same controller and table slider.
        /// </summary>
        public void Init(MasterMenuController controller, MasterMenuTableSlider tableSlider)
        {
            _backButton.Init(controller, tableSlider);
            _optionsButton.Init(controller, tableSlider);
        }

        public void Hide()
        {
            _backButton.Hide();
            _optionsButton.Hide();
        }

        public void Lock()
        {
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
            _backButton.Lock();
            _optionsButton.Lock();
        }

        /// <summary>
        /// Buttons the table does not show are left as they were, not explicitly locked.
        /// </summary>
        public void Unlock(MasterMenuTable table)
        {
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
            if (table.showBackButton)
            {
                _backButton.Unlock();
            }
            if (table.showOptionsButton)
            {
                _optionsButton.Unlock();
            }
        }

        public void UpdateVisibility(MasterMenuTable table)
        {
            if (table.showBackButton)
            {
                _backButton.Show();
            }
            else
            {
                _backButton.Hide();
            }

            if (table.showOptionsButton)
            {
                _optionsButton.Show();
            }
            else
            {
                _optionsButton.Hide();
            }
        }
    }
}
