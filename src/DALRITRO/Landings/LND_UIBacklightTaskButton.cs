/*
 * Backlight button that keeps its own active flag and exposes it through isActive. Show and Hide
 * set the flag only when the base call reports that the state actually changed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DALRITRO.Landings
{
    public class LND_UIBacklightTaskButton : UIBacklightButton
    {
        private bool _isActive;

        public override bool isActive { get { return _isActive; } }

        public override bool Show()
        {
            bool stateChanged = base.Show();
            // When the base reports no change, the flag keeps its previous value.
            if (stateChanged) { _isActive = true; }
            return stateChanged;
        }

        public override bool Hide()
        {
            bool stateChanged = base.Hide();
            if (stateChanged) { _isActive = false; }
            return stateChanged;
        }
    }
}
