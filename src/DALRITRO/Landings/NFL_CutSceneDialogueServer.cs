/*
 * Dialogue server for the shop and callboard presentations. On init it reads the landing save and
 * picks the shop dialogue, the callboard dialogue or none, based on the current scene state.
 * GetDialogue hands it out only after the server is unlocked. Finishing the dialogue clears it, so
 * it is offered once per init.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
	public class NFL_CutSceneDialogueServer : LND_BaseDialogueServer
	{
		public override bool isMaster => true;

		[SerializeField] private BaseDialogue _shopDialogue;
		[SerializeField] private BaseDialogue _callboardDialogue;

		private BaseDialogue _dialogue;

		private SlotBiomeData.PersistentBiomeData.NF.Landing _save;

		protected override void InitInternal()
		{
			CaptureSaveData();
			SetCurrentDialogue();
		}

		private void CaptureSaveData()
		{
			_save = UnityAutoSingleton<SaveManager>.I.activeSlot
			                                           .persistentBiomeData
			                                           .nf.landing;
		}

		public override BaseDialogue GetDialogue()
		{
			// A locked server returns null.
			if(!_isUnlocked)
				return default;

			return _dialogue;
		}

		private void SetCurrentDialogue()
		{
			var sceneState = _save.sceneState.value;
			switch(sceneState)
			{
				case NFL_SceneState.ShopPresentation:
					_dialogue = _shopDialogue;
					break;
				case NFL_SceneState.CallboardPresentation:
					_dialogue = _callboardDialogue;
					break;
				default:
					_dialogue = default;
					break;
			}
		}

		public override void OnDialogueFinished()
		{
			_dialogue = default;
		}
	}
}
