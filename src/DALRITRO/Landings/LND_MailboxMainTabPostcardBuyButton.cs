/*
 * Handles the postcard buy button. Init stores the mailbox and the card's cost, and the tab
 * switches the button between an active look that shows the cost and a passive look with the
 * pressed sprite. A press asks the manager to buy, and the returned status picks the feedback.
 * Success plays the buy sound and opens the postcard tab. An earlier purchase or too little money
 * plays the refusal sound, and too little money also punches the cost display.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DALRITRO.Landings
{
    public class LND_MailboxMainTabPostcardBuyButton : MonoBehaviour
    {
        [SerializeField]
        private Sprite _pressedSprite;
        [SerializeField]
        private Image _image;
        [SerializeField]
        private LND_MailboxCostController _cost;
        [SerializeField]
        private GameUIAudioClipPreset _buyAudio;
        [SerializeField]
        private GameUIAudioClipPreset _cantBuyAudio;

        /// <summary>
        /// Copied from the preset in Init, so SetActiveState shows the cost as it was at that time.
        /// </summary>
        private int _costAmount;
        private LND_Mailbox _mailbox;


        public void Init(LND_Mailbox mailbox, LND_PostcardPreset postcard)
        {
            _mailbox    = mailbox;
            _costAmount = postcard.cost;
        }

        public void SetActiveState()
        {
            _cost.Show(_costAmount);
        }
        public void SetPassiveState()
        {
            _cost.Hide();
            SetPressedSprite();
        }

        public void OnButtonPress()
        {
            MailboxBuyStatus status = _mailbox.manager.BuyPostcard();
            // A status other than these three cases gets no sound and no tab change.
            switch(status)
            {
                case MailboxBuyStatus.Success: { OnBuy();            break; }
                case MailboxBuyStatus.AlreadyBought: { OnAlreadyBought(); break; }
                case MailboxBuyStatus.NotEnoughMoney: { OnNotEnoughMoney(); break; }
            }
        }


        private void SetPressedSprite()
        {
            _image.sprite = _pressedSprite;
        }

        private void OnBuy()
        {
            _buyAudio.Play();
            _mailbox.OpenTab(MailboxTabName.Postcard, false);
        }
        private void OnAlreadyBought()
        {
            _cantBuyAudio.Play();
        }
        /// <summary>
        /// Only the money case punches the cost, drawing attention to the price the player cannot
        /// pay.
        /// </summary>
        private void OnNotEnoughMoney()
        {
            _cost.Punch();
            _cantBuyAudio.Play();
        }
    }
}
