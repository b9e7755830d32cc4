// The Resources and scene fields of the event scenes, in the table syntax of Supplies.cs.
namespace Start
{
	public static partial class Supplies
	{
		private static readonly Supply[] kEventResources =
		{
			new Supply("Prefabs/Managers/TravelBookManager", typeof(TravelBook.TravelBookManager),
				"_renderer._camera"),
		};

		private static readonly Supply[] kEventScenes =
		{
			new Supply(null, typeof(RME_Manager),
				"_eclipse",
				"_startEclipsePreset",
				"_zoneManager:RME_ZoneManager",
				"_dialoguePlayer",
				"_dialogueEventContainer",
				"_arrivalDialogue:Dialogue",
				"_wunderCamera._slave+WunderCameraAnchors",
				"_wunderCamera._guide",
				"_wunderCamera._encloser",
				"_chu._animator",
				"_chu._chuTransform",
				"_chu._scriptWalkSpeed",
				"_chu._appearPoint",
				"_chu._arrivalPoint",
				"_chu._challengePoint",
				"_spoloh._audioSource",
				"_spoloh._spolohTransform",
				"_spoloh._arrivalPoint",
				"_spoloh._appearPoint",
				"_spoloh._meteoritePoint",
				"_spoloh._awayPoint",
				"_spoloh._posHelper",
				"_cameraController._wunderCamera=_wunderCamera",
				"_cameraController._wunderCameraFloater",
				"_cameraController._meteoriteShowAwait",
				"_cameraController._leftFocusPoint",
				"_cameraController._rightFocusPoint"),
			new Supply(null, typeof(KCE_Manager),
				"_eclipse",
				"_startEclipsePreset",
				"_zoneManager:KCE_ZoneManager",
				"_dialoguePlayer",
				"_dialogueEventContainer",
				"_introDialogue:Dialogue",
				"_successDialogues:Dialogue[3]",
				"_failDialogues:Dialogue[3]",
				"_envRainSource",
				"_ostSource",
				"_pattern._snake",
				"_pattern._whale",
				"_pattern._crow",
				"_chu._animator",
				"_chu._chuTransform",
				"_chu._walkManager",
				"_chu._walkAwait",
				"_chu._appearPoint",
				"_chu._playPoint"),
		};
	}
}
