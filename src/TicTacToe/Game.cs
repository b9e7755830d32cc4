using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace TicTacToe
{
	/// <summary>
	/// A 3x3 tic-tac-toe game: X moves first, the turn alternates, three in a line wins and a full
	/// board without a line is a draw. Moves can be undone. Its moves are what is saved.
	/// </summary>
	[Serializable]
	public class Game : ISerializationCallbackReceiver
	{
		private const int kSize = 3;

		/// <summary>
		/// The eight lines as cell coordinates: rows, columns, then both diagonals.
		/// </summary>
		private static readonly int[][] kLines =
		{
			new[] { 0, 0, 0, 1, 0, 2 },
			new[] { 1, 0, 1, 1, 1, 2 },
			new[] { 2, 0, 2, 1, 2, 2 },
			new[] { 0, 0, 1, 0, 2, 0 },
			new[] { 0, 1, 1, 1, 2, 1 },
			new[] { 0, 2, 1, 2, 2, 2 },
			new[] { 0, 0, 1, 1, 2, 2 },
			new[] { 0, 2, 1, 1, 2, 0 },
		};

		private readonly Piece[,] _board = new Piece[kSize, kSize];
		[SerializeField]
		private List<Move> _moves = new List<Move>(kSize * kSize);
		private Piece _turn = Piece.X;
		private bool _isGameOver;
		private Piece _winner = Piece.None;
		private Move[] _winRow = new Move[0];

		public event Action onGameOver;

		void ISerializationCallbackReceiver.OnBeforeSerialize()
		{
		}

		// The saved moves are played again on a cleared board, which brings back the turn and the result.
		void ISerializationCallbackReceiver.OnAfterDeserialize()
		{
			Move[] moves = this._moves.ToArray();
			this._moves.Clear();
			Array.Clear(this._board, 0, this._board.Length);
			this._turn = Piece.X;
			this._isGameOver = false;
			this._winner = Piece.None;
			this._winRow = new Move[0];
			foreach (Move move in moves)
			{
				this.MakeMove(move);
			}
		}

		/// <summary>
		/// The cells, indexed [line, column]; the search fills and clears cells in place.
		/// </summary>
		public Piece[,] board
		{
			get { return this._board; }
		}

		public int moveCount
		{
			get { return this._moves.Count; }
		}

		public int emptyCellCount
		{
			get { return kSize * kSize - this._moves.Count; }
		}

		public Piece turn
		{
			get { return this._turn; }
		}

		public bool isGameOver
		{
			get { return this._isGameOver; }
		}

		/// <summary>
		/// None while the game goes on and after a draw.
		/// </summary>
		public Piece winner
		{
			get { return this._winner; }
		}

		/// <summary>
		/// The three cells of the winning line; empty when nobody has won.
		/// </summary>
		public Move[] winRow
		{
			get { return this._winRow; }
		}

		public static Piece SwitchPiece(Piece piece)
		{
			switch (piece)
			{
				case Piece.X:
					return Piece.O;
				case Piece.O:
					return Piece.X;
				default:
					return Piece.None;
			}
		}

		/// <summary>
		/// Row-major cell index: line 1, column 2 gives 5.
		/// </summary>
		public static int TranslateCoordFrom2DTo1D(int ln, int col)
		{
			return ln * kSize + col;
		}

		public bool IsTurn(Piece piece)
		{
			return !this._isGameOver && this._turn == piece;
		}

		public bool HasPrevMoveBeenMadeBy(Piece piece)
		{
			return this._moves.Count > 0 && this._moves[this._moves.Count - 1].piece == piece;
		}

		/// <summary>
		/// Places the piece when it is that piece's turn and the cell is free, then checks for a
		/// win or a draw; onGameOver is raised when the game ends.
		/// </summary>
		public bool MakeMove(Move move)
		{
			if (!this.IsTurn(move.piece) || !IsInside(move.ln, move.col) || this._board[move.ln, move.col] != Piece.None)
			{
				return false;
			}

			this._board[move.ln, move.col] = move.piece;
			this._moves.Add(move);
			this._turn = SwitchPiece(move.piece);

			if (this.FindWinRow(move.piece) || this._moves.Count == kSize * kSize)
			{
				this._isGameOver = true;
				if (this.onGameOver != null)
				{
					this.onGameOver();
				}
			}
			return true;
		}

		/// <summary>
		/// Takes back the last move; it becomes that piece's turn again.
		/// </summary>
		public bool UndoMove(out Move move)
		{
			if (this._moves.Count == 0)
			{
				move = default(Move);
				return false;
			}

			move = this._moves[this._moves.Count - 1];
			this._moves.RemoveAt(this._moves.Count - 1);
			this._board[move.ln, move.col] = Piece.None;
			this._turn = move.piece;
			this._isGameOver = false;
			this._winner = Piece.None;
			this._winRow = new Move[0];
			return true;
		}

		/// <summary>
		/// Whether some line holds two of the piece and an empty third cell, so the piece can win
		/// with its next move.
		/// </summary>
		public bool HasTwoInRow(Piece piece)
		{
			for (int i = 0; i < kLines.Length; i++)
			{
				int count;
				int empty;
				this.CountLine(kLines[i], piece, out count, out empty);
				if (count == 2 && empty == 1)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Whether the cell completes a line that already holds two equal pieces (so a move there
		/// wins or blocks); piece is the owner of those two, None when false.
		/// </summary>
		public bool HasTwoInRow(int ln, int col, out Piece piece)
		{
			for (int i = 0; i < kLines.Length; i++)
			{
				int[] line = kLines[i];
				if (!LineHas(line, ln, col))
				{
					continue;
				}
				for (int p = 1; p <= 2; p++)
				{
					int count;
					int empty;
					this.CountLine(line, (Piece)p, out count, out empty);
					if (count == 2 && empty == 1)
					{
						piece = (Piece)p;
						return true;
					}
				}
			}
			piece = Piece.None;
			return false;
		}

		public override string ToString()
		{
			var text = new StringBuilder();
			for (int l = 0; l < kSize; l++)
			{
				for (int c = 0; c < kSize; c++)
				{
					Piece piece = this._board[l, c];
					text.Append(piece == Piece.None ? "." : piece.ToString());
				}
				text.AppendLine();
			}
			return text.ToString();
		}

		private static bool IsInside(int ln, int col)
		{
			return ln >= 0 && ln < kSize && col >= 0 && col < kSize;
		}

		private static bool LineHas(int[] line, int ln, int col)
		{
			for (int k = 0; k < line.Length; k += 2)
			{
				if (line[k] == ln && line[k + 1] == col)
				{
					return true;
				}
			}
			return false;
		}

		private void CountLine(int[] line, Piece piece, out int count, out int empty)
		{
			count = 0;
			empty = 0;
			for (int k = 0; k < line.Length; k += 2)
			{
				Piece cell = this._board[line[k], line[k + 1]];
				if (cell == piece)
				{
					count++;
				}
				else if (cell == Piece.None)
				{
					empty++;
				}
			}
		}

		private bool FindWinRow(Piece piece)
		{
			for (int i = 0; i < kLines.Length; i++)
			{
				int count;
				int empty;
				int[] line = kLines[i];
				this.CountLine(line, piece, out count, out empty);
				if (count == kSize)
				{
					this._winner = piece;
					this._winRow = new Move[kSize];
					for (int k = 0; k < kSize; k++)
					{
						this._winRow[k] = new Move(line[2 * k], line[2 * k + 1], piece);
					}
					return true;
				}
			}
			return false;
		}
	}
}
