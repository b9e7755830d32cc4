using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
    /// <summary>
    /// Friend tab: the pen pals to write to; a friend's button opens the letter tab.
    /// </summary>
    public class LND_MailboxFriendTab : LND_MailboxTabBase
    {
        public override MailboxTabName tabName
        {
            get { return MailboxTabName.Friend; }
        }


        private LND_Mailbox _owner;


        public override void Init(LND_Mailbox owner)
        {
            _owner = owner;
        }

        public override void Open()
        {
            _canvasGroup.Show();
            RaiseOnTabOpenEvent();
        }

        public override void Close()
        {
            _canvasGroup.Hide();
        }

        public void OnFriendButtonPress()
        {
            _owner.OpenTab(MailboxTabName.Letter);
        }
    }
}
