/// <summary>
/// Events that the xylophone challenge's dialogues raise; the dialogue event asset's id is the enum
/// value, so new names go at the end.
/// </summary>
public enum GFE_DialogueEventName
{
	ArrivalDialogueEnd,
	RepeatTutorial,
	NextTutorial,
	NextGame,
	RepeatGame,
	GameSuccess,
	GameFailed,
}
