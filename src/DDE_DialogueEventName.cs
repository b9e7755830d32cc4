/// <summary>
/// Events that the desert challenge's dialogues raise; the dialogue event asset's id is the enum
/// value, so new names go at the end.
/// </summary>
public enum DDE_DialogueEventName
{
	SkipChuFallsPhrases,
	SkipChuStuckPhrase,
	SkipChuFindRocketPhrases,
	SkipChuHurrayPhrase,
	FindRocketDialogueFinished,
	MummyDialogueStart,
	MummyTurnToChu,
	MummyTurnToTv,
	SwitchTvState,
	MummyProposeTv,
	MummyProposeGame,
	MummyProposeGameCut,
	MummyGarbagePhrase,
	IgnoreUnlockSkip,
	OutroDialogueFinished,
	LeaveRocketDialogueFinished,
}
