/// <summary>
/// Events that the constellation challenge's dialogues raise; the dialogue event asset's id is the
/// enum value, so new names go at the end.
/// </summary>
public enum KCE_DialogueEventName
{
	SkipArrivePhrase,
	SkipStartGamePhrase,
	SkipRoundResultPhrase,
	SkipFailEventPhrase,
}
