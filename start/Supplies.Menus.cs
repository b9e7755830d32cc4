// The Resources and scene fields of the menus, input, notifications, travel book and outro, in the table syntax of Supplies.cs.
namespace Start
{
	public static partial class Supplies
	{
		private static readonly Supply[] kMenuResources =
		{
			new Supply("Prefabs/Managers/TravelBookManager", typeof(TravelBook.TravelBookManager),
				"_renderer._camera"),
		};

		private static readonly Supply[] kMenuScenes =
		{
			new Supply(null, typeof(OutroManager),
				"_zoneManager:IntroZoneManager",
				"_rootCanvasGroup",
				"_stages:OutroMainStage[1]._camera._slave+WunderCameraAnchors",
				"_stages:OutroMainStage[1]._camera._guide",
				"_stages:OutroMainStage[1]._camera._encloser",
				"_stages:OutroMainStage[1]._dialoguePlayer:UsualDialoguePlayer",
				"_stages:OutroMainStage[1]._outroDialogue:Dialogue",
				"_stages:OutroMainStage[1]._eventContainer",
				"_stages:OutroMainStage[1]._chu._animator",
				"_stages:OutroMainStage[1]._chu._root",
				"_stages:OutroMainStage[1]._chu._crowman",
				"_stages:OutroMainStage[1]._chu._crowmanPoint",
				"_stages:OutroMainStage[1]._chu._beachPoint",
				"_stages:OutroMainStage[1]._seagullsTalkController._source",
				"_stages:OutroMainStage[1]._envOceanAudioSource",
				"_stages:OutroMainStage[1]._envWindAudioSource",
				"_stages:OutroMainStage[1]._introPartOst",
				"_stages:OutroMainStage[1]._loopPartOst._audioSource",
				"_stages:OutroMainStage[1]._outroPartOst",
				"_stages:OutroMainStage[1]._eclipseController",
				"_stages:OutroMainStage[1]._eclipseFadeInPreset",
				"_stages:OutroMainStage[1]._eclipseFadeOutPreset",
				"_stages:OutroMainStage[1]._gameCompleteAch"),
		};
	}
}
