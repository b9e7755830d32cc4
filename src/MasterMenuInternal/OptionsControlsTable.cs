using UnityEngine;

namespace MasterMenuInternal
{
	/// <summary>
	/// Options table of the controls: one device slot per player, given the menu's audio server.
	/// </summary>
	public class OptionsControlsTable : BaseOptionsTable
	{
		[SerializeField] OptionsControlsDeviceSlot[] _deviceSlots = new OptionsControlsDeviceSlot[0];

		public override Name name { get { return Name.OptionsControls; } }

		public override void Init(MasterMenuController owner)
		{
			base.Init(owner);
			for (int i = 0; i < _deviceSlots.Length; i++)
			{
				_deviceSlots[i].Init(_audioServer);
			}
		}
	}
}
