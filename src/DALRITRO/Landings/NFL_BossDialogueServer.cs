/*
 * Ties the boss dialogue server to the landing save. Dialogue is allowed only in the BeforeBoss
 * scene state, and its completed flag is read from and written to the save slot, so it persists.
 */
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
	public class NFL_BossDialogueServer : LND_BossDialogueServer
	{
		protected override bool properSceneState => NFL_SceneState.BeforeBoss
		                                             == _save.sceneState;

		protected override bool dialogueComplete
		{
			get => _save.bossDialogueComplete;
			set => _save.bossDialogueComplete = value;
		}

		private SlotBiomeData.PersistentBiomeData.NF.Landing _save;

		protected override void InitInternal()
		{
			base.InitInternal();

			_save = UnityAutoSingleton<SaveManager>.I.activeSlot
			                                           .persistentBiomeData
			                                           .nf.landing;
		}
	}
}
