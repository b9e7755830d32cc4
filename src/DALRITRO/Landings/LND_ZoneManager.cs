namespace DALRITRO.Landings
{
	/// <summary>
	/// Input zones of a landing: the world, and the zone of each window while it is open (the
	/// callboard, the mailbox's tabs, the pet inventory, the item inventory's tabs and its travel
	/// book); the world's start, the popup and the master menu are handled as in the intro.
	/// </summary>
	public class LND_ZoneManager : DALRITRO.Intro.IntroZoneManager
	{
		private InventoryTabZones _inventoryTabZones;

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

		protected override void OnEnable()
		{
			base.OnEnable();
			LND_Callboard.onStateChanged += OnCallboardStateChanged;
			LND_PetInventory.onStateChanged += OnPetInventoryStateChanged;
			LND_Mailbox.onStateChanged += OnMailboxStateChanged;
			LND_MailboxTabBase.onTabOpen += OnMailboxTabOpen;
			LND_ItemInventory.onStateChanged += OnItemInventoryStateChanged;
			_inventoryTabZones = new InventoryTabZones(this);
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			LND_Callboard.onStateChanged -= OnCallboardStateChanged;
			LND_PetInventory.onStateChanged -= OnPetInventoryStateChanged;
			LND_Mailbox.onStateChanged -= OnMailboxStateChanged;
			LND_MailboxTabBase.onTabOpen -= OnMailboxTabOpen;
			LND_ItemInventory.onStateChanged -= OnItemInventoryStateChanged;
			_inventoryTabZones.Unsubscribe();
		}
	}
}
