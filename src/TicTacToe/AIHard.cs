namespace TicTacToe
{
	/// <summary>
	/// Strong player: alpha-beta search for its best move, up to depth plies ahead.
	/// </summary>
	public class AIHard : AIBase
	{
		private readonly int _depth;

		public AIHard(Piece piece, Game game, ISearchAlgorithm search, int depth) : base(piece, game, search)
		{
			this._depth = depth;
		}

		public override bool TryGetMove(out Move move)
		{
			return this._search.TryFindBestMove(this._game, this._piece, this._piece, this._depth, out move);
		}

		public override bool WillBeDraw(Piece turn)
		{
			return this._search.WillBeDraw(this._game, turn, this._piece, this._depth);
		}
	}
}
