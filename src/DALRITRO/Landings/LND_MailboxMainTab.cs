/*
 * Drives the mailbox's main tab by picking one of three views from the manager's postcard state:
 * posted, bought, or neither. In each view it keeps the envelope, the buy and open buttons and the
 * input routes in step. Init must run first, since it stores the owner and postcard, hands them to
 * both buttons, draws the first view and subscribes to the manager's purchase event. A purchase
 * made while the tab exists switches it straight to the bought view through that event. Reopening
 * the mailbox redraws the view from the manager again.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class LND_MailboxMainTab : LND_MailboxTabBase
    {
        public override MailboxTabName tabName
        {
            get { return MailboxTabName.Main; }
        }


        [SerializeField]
        private LND_MailboxInboxCounter _inboxCounter;
        [SerializeField]
        private LND_MailboxMainTabPostcardBuyButton _postcardBuyButton;
        [SerializeField]
        private LND_MailboxMainTabPostcardOpenButton _postcardOpenButton;
        [SerializeField]
        private LND_MailboxMainTabEnvelope _envelope;
        [SerializeField]
        private LND_MailboxMainTabInputHelper _inputHelper;
        [SerializeField]
        private GameObject _backButtonObject;


        private LND_Mailbox _owner;
        private LND_PostcardPreset _postcard;


        public override void Init(LND_Mailbox owner)
        {
            _owner   = owner;
            // The preset is read once here and shared with both buttons, while UpdateView reads
            // the postcard from the manager each time it runs.
            _postcard = owner.manager.postcard;
            _postcardBuyButton.Init(owner, _postcard);
            _postcardOpenButton.Init(_owner, _postcard);
            // UpdateView runs before Subscribe, so the first view comes from the stored state and
            // not from an event.
            UpdateView();
            Subscribe();
        }

        private void UpdateView()
        {
            var manager = _owner.manager;
            // Posted is checked before bought, so a card that is both leaves only the write-letter
            // route, with buy and open both shut.
            if(manager.isPostcardPosted)
            {
                _envelope.Disable();
                _postcardBuyButton.SetPassiveState();
                _postcardOpenButton.Disable();
                _inputHelper.SetRoutesWithWriteLetterBacklightOnly();
                return;
            }
            if(manager.isPostcardBought)
            {
                _envelope.Disable();
                _postcardBuyButton.SetPassiveState();
                _postcardOpenButton.Enable();
                _inputHelper.SetRoutesWithOpenBacklight();
                return;
            }
            // Neither bought nor posted: the envelope is refreshed with the current postcard
            // before it is shown, and the buy button shows its cost.
            _envelope.UpdateView(manager.postcard);
            _envelope.Enable();
            _postcardBuyButton.SetActiveState();
            _postcardOpenButton.Disable();
            _inputHelper.SetRoutesWithBuyBacklight();
        }

        public override void OnDestroyManual()
        {
            Unsubscribe();
        }

        public override void OnMailboxOpen()
        {
            UpdateView();
        }

        public override void Open()
        {
            // The unread count is read from the manager on every opening. The back button stays
            // hidden while this tab is shown and comes back in Close.
            SetInboxCounter();
            _canvasGroup.Show();
            _backButtonObject.SetActive(false);
            RaiseOnTabOpenEvent();
        }

        public override void Close()
        {
            _canvasGroup.Hide();
            _backButtonObject.SetActive(true);
        }

        public void OnWriteLetterButtonPress()
        {
            _owner.OpenTab(MailboxTabName.Friend);
        }


        private void SetInboxCounter()
        {
            int lettersCount = _owner.manager.unreadLetterCount;
            _inboxCounter.SetCount(lettersCount);
        }
        /// <summary>
        /// Gives the same result as the bought branch of UpdateView without rereading the manager,
        /// since the event itself reports the purchase.
        /// </summary>
        private void OnPostcardBought()
        {
            _envelope.Disable();
            _postcardBuyButton.SetPassiveState();
            _postcardOpenButton.Enable();
            _inputHelper.SetRoutesWithOpenBacklight();
        }

        private void Subscribe()
        {
            _owner.manager.onPostcardBought += OnPostcardBought;
        }
        private void Unsubscribe()
        {
            // If Init never ran, _owner is null, so this check keeps OnDestroyManual from failing.
            if(null != _owner && null != _owner.manager)
            {
                _owner.manager.onPostcardBought -= OnPostcardBought;
            }
        }
    }
}
