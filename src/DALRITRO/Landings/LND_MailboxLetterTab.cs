using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// Letter tab: shows the last letter of the pen pal and offers to buy an answer, which brings
	/// the next letter when one is due in this biome.
	/// </summary>
	public class LND_MailboxLetterTab : LND_MailboxTabBase
	{
		public override MailboxTabName tabName
		{
			get { return MailboxTabName.Letter; }
		}


		[SerializeField]
		private LND_LetterController _letter;
		[SerializeField]
		private LND_MailboxLetterTabBuyButton _buyNextLetterButton;


		private LND_Mailbox _owner;
		private LND_LetterFriend _friend;


		/// <summary>
		/// True when the pen pal is unlocked and has sent at least one letter.
		/// </summary>
		public bool hasLettersAndUnlocked
		{
			get { return null != _friend && _friend.isUnlocked && 0 < _friend.unlockedLetterCount; }
		}

		public LND_MailboxLetterTabBuyButton buyNextLetterButton
		{
			get { return _buyNextLetterButton; }
		}


		public override void Init(LND_Mailbox owner)
		{
			_owner = owner;
			_buyNextLetterButton.SetBuyValidator(BuyNextLetter);
		}

		/// <summary>
		/// Opens on the default pen pal; its letters count as read from then on.
		/// </summary>
		public override void Open()
		{
			_friend = _owner.manager.friendServer.GetDefaultFriend();
			UpdateView();
			_canvasGroup.Show();
			RaiseOnTabOpenEvent();
		}

		public override void Close()
		{
			_letter.Hide();
			_canvasGroup.Hide();
		}


		private void UpdateView()
		{
			if (!hasLettersAndUnlocked)
			{
				_letter.Hide();
			}
			else
			{
				_friend.MarkLettersAsRead();
				_letter.Show(_friend.lastLetter);
				_letter.PlayAnimation();
			}

			if (null != _friend && _friend.isUnlocked && null != _friend.GetNextLetter(BiomeManager.I.biomeName))
			{
				_buyNextLetterButton.Show(_owner.manager.GetNextLetterCost(_friend));
			}
			else
			{
				_buyNextLetterButton.Hide();
			}
		}

		private MailboxBuyStatus BuyNextLetter()
		{
			MailboxBuyStatus status = _owner.manager.BuyNextLetter(_friend);
			if (MailboxBuyStatus.Success == status)
			{
				// The button hides itself on success; the new letter shows at once.
				_friend.MarkLettersAsRead();
				_letter.Show(_friend.lastLetter);
				_letter.PlayAnimation();
			}

			return status;
		}
	}
}
