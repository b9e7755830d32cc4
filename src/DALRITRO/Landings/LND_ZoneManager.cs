using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
	/// <summary>
	/// Input zones of a landing: the world, and the zone of each window while it is open (the
	/// callboard, the mailbox's tabs, the pet inventory, the item inventory's tabs and its travel
	/// book, a popup). Input is off while the master menu is open.
	/// </summary>
	public class LND_ZoneManager : CommonInputZoneManager
	{
		public override void Init()
		{
			base.Init();
			SetCurrentZone(ZoneName.World);
		}

		private void OnPopupStateChanged(bool open)
		{
			OpenZone(open ? ZoneName.Popup : ZoneName.World);
		}

		private void OnCallboardStateChanged(bool open)
		{
			OpenZone(open ? ZoneName.Callboard : ZoneName.World);
		}

		private void OnPetInventoryStateChanged(bool open)
		{
			OpenZone(open ? ZoneName.PetInventory : ZoneName.World);
		}

		/// <summary>
		/// The mailbox opens on its main tab, whose zone its tab event opens.
		/// </summary>
		private void OnMailboxStateChanged(bool open)
		{
			if (!open)
			{
				OpenZone(ZoneName.World);
			}
		}

		private void OnMailboxTabOpen(MailboxTabName tabName)
		{
			switch (tabName)
			{
				case MailboxTabName.Main: OpenZone(ZoneName.MailboxMain); break;
				case MailboxTabName.Postcard: OpenZone(ZoneName.MailboxPostcard); break;
				case MailboxTabName.Friend: OpenZone(ZoneName.MailboxFriend); break;
				case MailboxTabName.Letter: OpenZone(ZoneName.MailboxLetter); break;
			}
		}

		/// <summary>
		/// The item inventory opens on its tool tab, whose zone its tab event opens.
		/// </summary>
		private void OnItemInventoryStateChanged(bool open)
		{
			if (!open)
			{
				OpenZone(ZoneName.World);
			}
		}

		private void OnInventoryTabOpen(InventoryTabName tabName)
		{
			switch (tabName)
			{
				case InventoryTabName.Tool: OpenZone(ZoneName.InventoryToolTab); break;
				case InventoryTabName.Art: OpenZone(ZoneName.InventoryArtTab); break;
			}
		}

		/// <summary>
		/// The travel book is opened from the inventory's art tab, and closed back to it.
		/// </summary>
		private void OnTravelBookStateChanged(bool open)
		{
			OpenZone(open ? ZoneName.TravelBook : ZoneName.InventoryArtTab);
		}

		private void OnMasterMenuStateChanged(MasterMenuState masterMenuState)
		{
			switch (masterMenuState)
			{
				case MasterMenuState.Open:
					Disable();
					break;
				case MasterMenuState.Closed:
					// Enabled at the end of the frame, so the input that closed the menu is not
					// read again by the landing.
					StartCoroutine(CoroutineUtility.FrameEndAction(Enable));
					break;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			PopupWindow.onStateChanged += OnPopupStateChanged;
			LND_Callboard.onStateChanged += OnCallboardStateChanged;
			LND_PetInventory.onStateChanged += OnPetInventoryStateChanged;
			LND_Mailbox.onStateChanged += OnMailboxStateChanged;
			LND_MailboxTabBase.onTabOpen += OnMailboxTabOpen;
			LND_ItemInventory.onStateChanged += OnItemInventoryStateChanged;
			InventoryTabBase.onOpen += OnInventoryTabOpen;
			TravelBook.TravelBookController.onStateChanged += OnTravelBookStateChanged;
			MasterMenu.I.onStateChanged += OnMasterMenuStateChanged;
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			PopupWindow.onStateChanged -= OnPopupStateChanged;
			LND_Callboard.onStateChanged -= OnCallboardStateChanged;
			LND_PetInventory.onStateChanged -= OnPetInventoryStateChanged;
			LND_Mailbox.onStateChanged -= OnMailboxStateChanged;
			LND_MailboxTabBase.onTabOpen -= OnMailboxTabOpen;
			LND_ItemInventory.onStateChanged -= OnItemInventoryStateChanged;
			InventoryTabBase.onOpen -= OnInventoryTabOpen;
			TravelBook.TravelBookController.onStateChanged -= OnTravelBookStateChanged;
			// During shutdown the menu may already be gone; reading it then would make a new one.
			if (!MasterMenu.isDestroyed)
			{
				MasterMenu.I.onStateChanged -= OnMasterMenuStateChanged;
			}
		}
	}
}
