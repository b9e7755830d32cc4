/*
 * Rewires directional navigation on the mailbox main tab for its three states. The write-letter
 * backlight stays in place in each state, while the buy and open backlights join or leave the
 * tab's input zone. Each method links the active backlights both ways, unlocks the one in use and
 * adds it to the zone, and clears, locks and removes the others. Because each method sets every
 * link it depends on, calling one undoes what an earlier call set.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class LND_MailboxMainTabInputHelper : MonoBehaviour
    {
        [SerializeField]
        private InputZone _mainTabZone;
        [SerializeField]
        private BaseBacklight _writeLetterBacklight;
        [SerializeField]
        private BaseBacklight _postcardBuyBacklight;
        [SerializeField]
        private BaseBacklight _postcardOpenBacklight;


        /// <summary>
        /// Buy state: write-letter points down to buy and buy points back up. Both right links are
        /// cleared so that a sideways link from the open state cannot remain.
        /// </summary>
        public void SetRoutesWithBuyBacklight()
        {
            _writeLetterBacklight.route.down = _postcardBuyBacklight;
            _writeLetterBacklight.route.right = null;
            _postcardBuyBacklight.route.up = _writeLetterBacklight;
            _postcardBuyBacklight.route.right = null;
            _postcardBuyBacklight.Unlock();
            _mainTabZone.AddBacklight(_postcardBuyBacklight);
            _postcardOpenBacklight.route.Clear();
            _postcardOpenBacklight.Lock();
            _mainTabZone.RemoveBacklight(_postcardOpenBacklight);
        }

        /// <summary>
        /// Open state: write-letter links right to open and open links left back. Write-letter's
        /// down link is cleared so it cannot lead to the now locked buy backlight.
        /// </summary>
        public void SetRoutesWithOpenBacklight()
        {
            _writeLetterBacklight.route.down = null;
            _writeLetterBacklight.route.right = _postcardOpenBacklight;
            _postcardOpenBacklight.route.left = _writeLetterBacklight;
            _postcardOpenBacklight.Unlock();
            _mainTabZone.AddBacklight(_postcardOpenBacklight);
            _postcardBuyBacklight.route.Clear();
            _postcardBuyBacklight.Lock();
            _mainTabZone.RemoveBacklight(_postcardBuyBacklight);
        }

        /// <summary>
        /// Posted state: write-letter's outgoing links are cleared, and both other backlights are
        /// emptied, locked and removed, leaving write-letter alone in the zone.
        /// </summary>
        public void SetRoutesWithWriteLetterBacklightOnly()
        {
            _writeLetterBacklight.route.down = null;
            _writeLetterBacklight.route.right = null;
            _postcardBuyBacklight.route.Clear();
            _postcardBuyBacklight.Lock();
            _mainTabZone.RemoveBacklight(_postcardBuyBacklight);
            _postcardOpenBacklight.route.Clear();
            _postcardOpenBacklight.Lock();
            _mainTabZone.RemoveBacklight(_postcardOpenBacklight);
        }
    }
}
