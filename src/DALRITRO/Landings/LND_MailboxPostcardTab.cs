/*
 * Shows the full-size postcard in a tab that hides the mailbox desk while open and restores it on
 * close. The first opening after Init, if the card was not yet bought at Init, hides the card and
 * the close button and plays the envelope presentation instead. The close button returns when the
 * presentation finishes. The flag is cleared before the presentation starts, so later openings
 * show the card at once, and Close cancels a presentation still under way.
 */
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace DALRITRO.Landings
{
    public class LND_MailboxPostcardTab : LND_MailboxTabBase
    {
        public override MailboxTabName tabName
        {
            get { return MailboxTabName.Postcard; }
        }


        [SerializeField]
        private Image _postcardImage;
        [SerializeField]
        private GameObject _close;
        [SerializeField]
        private CanvasGroup _deskCanvasGroup;
        [SerializeField]
        private LND_MailboxPostcardTabEnvelope _envelope;


        private bool _isPostcardPresentation;
        private LND_Mailbox _owner;
        private LND_PostcardPreset _postcard;


        public override void Init(LND_Mailbox owner)
        {
            _owner = owner;
            _postcard = _owner.manager.postcard;
            // Read once at Init, so if the card is already bought by then, this instance never
            // plays the presentation.
            _isPostcardPresentation = !_owner.manager.isPostcardBought;
            _postcardImage.sprite = _postcard.fullSizeSprite;
            _envelope.Init(_postcard);
        }

        public override void Open()
        {
            _deskCanvasGroup.Hide();
            _close.SetActive(true);
            // Open first shows the card and the close button, and StartPerentationIfRequired then
            // hides both again when a presentation is due.
            _postcardImage.gameObject.SetActive(true);
            _canvasGroup.Show();
            StartPerentationIfRequired();
            RaiseOnTabOpenEvent();
        }

        public override void Close()
        {
            // Cancelling first stops the tween and deactivates the envelope, so a half-played
            // presentation is not left on screen after the desk returns.
            _envelope.CancelPresentation();
            _deskCanvasGroup.Show();
            _canvasGroup.Hide();
        }

        public void OnCloseButtonPress()
        {
            _owner.OpenTab(MailboxTabName.Main);
        }


        private void StartPerentationIfRequired()
        {
            if(false == _isPostcardPresentation)
            {
                return;
            }
            // Cleared before starting, so a cancelled presentation is not replayed on the next
            // opening.
            _isPostcardPresentation = false;
            _postcardImage.gameObject.SetActive(false);
            _close.SetActive(false);
            _envelope.StartPresentation(OnPresentationComplete);
        }
        private void OnPresentationComplete()
        {
            _close.SetActive(true);
        }
    }
}
