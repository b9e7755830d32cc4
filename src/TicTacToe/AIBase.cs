namespace TicTacToe
{
	/// <summary>
	/// Computer player of one piece in a game, choosing moves through a search algorithm.
	/// </summary>
	public abstract class AIBase
	{
		protected readonly Piece _piece;
		protected readonly Game _game;
		protected readonly ISearchAlgorithm _search;

		protected AIBase(Piece piece, Game game, ISearchAlgorithm search)
		{
			this._piece = piece;
			this._game = game;
			this._search = search;
		}

		public Piece piece
		{
			get { return this._piece; }
		}

		public abstract bool TryGetMove(out Move move);

		/// <summary>
		/// Whether the game is bound to end in a draw with turn to move.
		/// </summary>
		public abstract bool WillBeDraw(Piece turn);
	}
}
