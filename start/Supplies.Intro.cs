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
			// the end), said by Chu, the one speaker the dialogue player holds; each event is the container's.
			new Supply(null, typeof(DALRITRO.Intro.IntroManager),
				"_zoneManager:IntroZoneManager+IntroWorldZone",
				"_rootCanvasGroup",
				"_carManager._carPresent",
				"_carManager._carShining.SetActive#False",
				"_carManager._eclipse",
				"_rootCanvasGroup+Canvas",
				"_dialogueManager._player._speakers.0@_rootCanvasGroup",
				"_dialogueManager._player._speakers.0._speechBubble:SimpleTextSpeechBubble._positioner:SideSpeechBubblePositioner+RectTransform",
				"_dialogueManager._player._speakers.0._speechBubble._canvasGroup",
				"_dialogueManager._player._speakers.0._speechBubble._localizableTarget",
				"_dialogueManager._player._speakers.0._speechBubble._positioner._frame",
				"_dialogueManager._player._speakers.0._speechBubble._positioner._bubbleTransform",
				"_dialogueManager._player._speakers.0._speechBubble._positioner._upArrow",
				"_dialogueManager._player._speakers.0._speechBubble._positioner._downArrow",
				"_dialogueManager._player._speakers.0._speechBubble._positioner._leftArrow",
				"_dialogueManager._player._speakers.0._speechBubble._positioner._rightArrow",
				"_dialogueManager._player._speakers.0._speechBubble._positioner.gameObject.SetActive#False",
				"_dialogueManager._eventContainer._events[3]",
				"_dialogueManager._eventContainer._events.0._eventName#BlinkShopSign",
				"_dialogueManager._eventContainer._events.1._eventName#PresentCar",
				"_dialogueManager._eventContainer._events.2._eventName#End",
				"_dialogueManager._dialogue:Dialogue._phrases._list[3]",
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
