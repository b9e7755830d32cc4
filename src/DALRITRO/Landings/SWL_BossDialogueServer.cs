/*
 * Supplies boss dialogue rules for this landing. The scene is ready only while the saved scene
 * state is BeforeBoss, with no quest check, and the completed flag is kept in the slot's save.
 */
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
	public class SWL_BossDialogueServer : LND_BossDialogueServer
    {
	    private SlotBiomeData.PersistentBiomeData.SW.Landing _save;


	    protected override bool properSceneState => properEnumState;
	    private bool properEnumState => (SWL_SceneState)_save.sceneState == SWL_SceneState.BeforeBoss;

	    protected override bool dialogueComplete { get => _save.bossDialogueComplete; set => _save.bossDialogueComplete = value; }


	    protected override void InitInternal()
	    {
		    base.InitInternal();
		    _save = UnityAutoSingleton<SaveManager>.I.activeSlot.persistentBiomeData.sw.landing;
	    }
    }
}
