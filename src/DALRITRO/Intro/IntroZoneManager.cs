/*
 * Handles intro input zones. It starts in World and switches to Popup while a popup is open. It
 * disables input while the master menu is open and re-enables it at the end of the frame after the
 * menu closes. Subscriptions follow OnEnable and OnDisable, and the master menu unsubscribe is
 * skipped once that singleton is destroyed.
 */
using DALRITRO.Utilities;

namespace DALRITRO.Intro
{
    public class IntroZoneManager : CommonInputZoneManager
    {
        public override void Init()
        {
            base.Init();
            SetCurrentZone(ZoneName.World);
        }

        private void OnPopupStateChanged(bool open)
        {
            // Any popup closing returns to World, whatever zone was active before the popup
            // opened.
            OpenZone(open ? ZoneName.Popup : ZoneName.World);
        }

        private void OnMasterMenuStateChanged(MasterMenuState masterMenuState)
        {
            // Only Open and Closed are handled; any other master menu state leaves input as it is.
            switch (masterMenuState)
            {
                case MasterMenuState.Open:
                    Disable();
                    break;
                case MasterMenuState.Closed:
                    StartCoroutine(CoroutineUtility.FrameEndAction(Enable));
                    break;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            PopupWindow.onStateChanged += OnPopupStateChanged;
            UnityAutoSingleton<MasterMenu>.I.onStateChanged += OnMasterMenuStateChanged;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            PopupWindow.onStateChanged -= OnPopupStateChanged;
            if (!UnityAutoSingleton<MasterMenu>.isDestroyed)
            {
                UnityAutoSingleton<MasterMenu>.I.onStateChanged -= OnMasterMenuStateChanged;
            }
        }
    }
}
