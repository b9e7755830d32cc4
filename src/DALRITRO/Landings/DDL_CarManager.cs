/*
 * Forwards repair box triggers to the base car manager only after the saved landing data marks the
 * car restored.
 */
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
	public class DDL_CarManager : LND_CarManager
	{
		private SlotBiomeData.PersistentBiomeData.DD.Landing _save;

		protected override void InitInternal()
		{
			_save = (UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.persistentBiomeData.dd.landing);
		}

		protected override void OnRepairBoxTriggered()
		{
			// Reads the save cached in InitInternal, so that must have run first.
			if (_save.carRestored)
			{
				base.OnRepairBoxTriggered();
			}
		}
	}
}
