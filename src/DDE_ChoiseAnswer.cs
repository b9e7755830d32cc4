/// <summary>
/// Answers of the mummy's choice popup: watch the TV, play the game, or play its short cut.
/// </summary>
public enum DDE_ChoiseAnswer
{
	AcceptTv,
	DeclineTv,
	AcceptGame,
	DeclineGame,
	AcceptGameCut,
	DeclineGameCut,
}
