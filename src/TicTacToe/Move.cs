using System;

namespace TicTacToe
{
	/// <summary>
	/// A piece placed at a board line and column (0..2 each).
	/// </summary>
	[Serializable]
	public struct Move
	{
		public int ln;
		public int col;
		public Piece piece;

		public Move(int ln, int col, Piece piece)
		{
			this.ln = ln;
			this.col = col;
			this.piece = piece;
		}

		public override string ToString()
		{
			return this.piece + "(" + this.ln + ", " + this.col + ")";
		}
	}
}
