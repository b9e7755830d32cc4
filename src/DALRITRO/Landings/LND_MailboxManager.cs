using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// Mailbox state of the landing: the postcard on sale and whether it has been bought. Only the
	/// postcard purchase is kept here so far; letters and saving come with the save system.
	/// </summary>
	public class LND_MailboxManager : UnitySemiSingleton<LND_MailboxManager>
	{
		[SerializeField]
		private LND_PostcardPreset _postcard;

		private bool _isPostcardBought;

		public event Action onPostcardBought;

		public LND_PostcardPreset postcard
		{
			get { return _postcard; }
		}

		public bool isPostcardBought
		{
			get { return _isPostcardBought; }
		}

		/// <summary>
		/// Pays the postcard's cost from the player's money; nothing is spent when it fails.
		/// </summary>
		public MailboxBuyStatus BuyPostcard()
		{
			if (_isPostcardBought)
			{
				return MailboxBuyStatus.AlreadyBought;
			}

			if (!ItemManager.I.SubMoney(_postcard.cost))
			{
				return MailboxBuyStatus.NotEnoughMoney;
			}

			_isPostcardBought = true;
			onPostcardBought?.Invoke();
			return MailboxBuyStatus.Success;
		}
	}
}
