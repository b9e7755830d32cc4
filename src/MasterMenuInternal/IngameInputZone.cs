/*
 * Implements the in-game menu zone. Init links every persistent backlight into a vertical ring, so
 * down from the last reaches the first and up from the first reaches the last. Each frame, the
 * resume input or any player's master-menu input presses the resume button.
 */
using MasterMenuInternal;
using Rewired;
using DALRITRO;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Serialization;

namespace MasterMenuInternal
{
    public class IngameInputZone : MasterMenuBaseInputZone
    {
        [SerializeField]
        private UIBacklightButton _resumeBacklight;

        public override void Init(InputZoneManager owner)
        {
            base.Init(owner);

            SetBacklightRoutes();
        }

        protected override void InitAllTableBacklights() { return; }

        private void SetBacklightRoutes()
        {
            for (int i = 0, count = _persistentBacklights.Length; i < count; i++)
            {
                BaseBacklight currentBacklight = _persistentBacklights[i];
                // The modulo wraps the last index onto the first; with 3 backlights, index 2 links
                // down to 0 and 0 links up to 2. A single backlight routes to itself.
                BaseBacklight nextBacklight = _persistentBacklights[(i + 1) % count];

                currentBacklight.route.down = nextBacklight;
                nextBacklight.route.up = currentBacklight;
            }
        }

        protected override void UpdateHotInput()
        {
            if (IsResumeInput())
            {
                Resume();
            }
        }

        private bool IsResumeInput()
        {
            // This zone's own player is checked first, then every player's masterMenu flag, so any
            // connected player can resume.
            if (inputPlayer.GetButtonDown(22))
            {
                return true;
            }

            foreach(InputPlayer player in InputManager.I.players)
            {
                if(player.masterMenu)
                {
                    return true;
                }
            }
            return false;
        }

        private void Resume()
        {
            _resumeBacklight.Press();
        }
    }
}
