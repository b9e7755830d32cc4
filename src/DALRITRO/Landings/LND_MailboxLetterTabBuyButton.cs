/*
 * Runs a buy button that shows a cost and, when pressed, asks a supplied validator whether the
 * purchase can go ahead. Show stores the cost and displays it through the cost controller. A
 * success hides the button and plays the buy sound, while a not-enough-money result punches the
 * cost display and plays the refusal sound. SetBuyValidator has to be called before an active
 * press, because the press invokes the delegate directly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DALRITRO.Landings
{
    public class LND_MailboxLetterTabBuyButton : MonoBehaviour
    {
        [SerializeField] private LND_MailboxCostController _costController;
        [SerializeField] private GameUIAudioClipPreset _buyAudio;
        [SerializeField] private GameUIAudioClipPreset _cantBuyAudio;

        private int _cost;
        private Func<MailboxBuyStatus> _buyValidator;

        public int cost => _cost;
        bool isActive => gameObject.activeSelf;

        public void SetBuyValidator(Func<MailboxBuyStatus> buyValidator)
        {
            _buyValidator = buyValidator;
        }

        public void Show(int cost)
        {
            _cost = cost;
            _costController.Show(cost);
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void OnButtonPress()
        {
            // Presses on an inactive button stop here, so the validator is never consulted.
            if (!isActive)
            {
                return;
            }
            // Any other status returns without sound or animation.
            switch (_buyValidator())
            {
                case MailboxBuyStatus.Success:              OnBuy();                return;
                case MailboxBuyStatus.NotEnoughMoney:       OnNotEnoughMoney();     return;
            }
        }

        private void OnBuy()
        {
            Hide();
            _buyAudio.Play();
        }

        private void OnNotEnoughMoney()
        {
            _costController.Punch();
            _cantBuyAudio.Play();
        }
    }
}
