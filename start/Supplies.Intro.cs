// The Resources and scene fields of the intro, in the table syntax of Supplies.cs.
namespace Start
{
	public static partial class Supplies
	{
		private static readonly Supply[] kIntroResources =
		{
		};

		private static readonly Supply[] kIntroScenes =
		{
			// Intro: its dialogue is one line for each event the manager binds (the shop sign's blink, the car's presentation,
			// the end), said by Chu, the one speaker of the dialogue player (under it); each event is the container's.
			new Supply(null, typeof(DALRITRO.Intro.IntroManager),
				"_zoneManager:IntroZoneManager+IntroWorldZone",
				"_rootCanvasGroup",
				"_carManager._carPresent",
				"_carManager._carShining.SetActive#False",
				"_carManager._eclipse",
				"_dialogueManager._player",
				"/ChuSpeaker:Speaker+RectTransform+Canvas@_dialogueManager._player",
				"/ChuSpeaker._speakerName#Chu",
				"_dialogueManager._player._speakers.0=/ChuSpeaker:Speaker",
				"/ChuSpeaker._speechBubble:SimpleTextSpeechBubble._positioner:SideSpeechBubblePositioner+RectTransform",
				"/ChuSpeaker._speechBubble._canvasGroup",
				"/ChuSpeaker._speechBubble._localizableTarget",
				"/ChuSpeaker._speechBubble._positioner._frame",
				"/ChuSpeaker._speechBubble._positioner._bubbleTransform",
				"/ChuSpeaker._speechBubble._positioner._downArrow",
				"/ChuSpeaker._speechBubble._positioner._leftArrow",
				"/ChuSpeaker._speechBubble._positioner._upArrow",
				"/ChuSpeaker._speechBubble._positioner._rightArrow",
				"/ChuSpeaker._speechBubble._positioner.gameObject.SetActive#False",
				"_dialogueManager._eventContainer._events[3]",
				"_dialogueManager._eventContainer._events.0._eventName#BlinkShopSign",
				"_dialogueManager._eventContainer._events.1._eventName#PresentCar",
				"_dialogueManager._eventContainer._events.2._eventName#End",
				"_dialogueManager._dialogue:Dialogue._phrases._list[3]._speakerName#Chu",
				"_dialogueManager._dialogue._phrases._list.0._event=_dialogueManager._eventContainer._events.0",
				"_dialogueManager._dialogue._phrases._list.1._event=_dialogueManager._eventContainer._events.1",
				"_dialogueManager._dialogue._phrases._list.2._event=_dialogueManager._eventContainer._events.2",
				"_dialogueManager._cricketSource",
				"_shopSign._animator",
				"_cameraMoveController._transform+Camera",
				"_cameraMoveController._transform.tag#MainCamera",
				"_cameraTransform=_cameraMoveController._transform",
				"_zoomModifier+BoxCollider2D",
				"_zoomModifier._collider=_zoomModifier.BoxCollider2D",
				"_endCameraPoint"),
		};
	}
}
