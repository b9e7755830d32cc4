using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	using TicTacToe;

	public class TicTacToeTests
	{
		/// <summary>
		/// Board text row by row ('X', 'O', '.'); X and O moves are replayed alternately, X first.
		/// </summary>
		private static TicTacToe.Game Setup(string cells)
		{
			var xs = new List<Move>();
			var os = new List<Move>();
			for (int i = 0; i < 9; i++)
			{
				if (cells[i] == 'X') xs.Add(new Move(i / 3, i % 3, Piece.X));
				if (cells[i] == 'O') os.Add(new Move(i / 3, i % 3, Piece.O));
			}
			var game = new TicTacToe.Game();
			for (int i = 0; i < xs.Count; i++)
			{
				Assert.True(game.MakeMove(xs[i]));
				if (i < os.Count) Assert.True(game.MakeMove(os[i]));
			}
			return game;
		}

		private static AIHard Hard(Piece piece, TicTacToe.Game game)
		{
			return new AIHard(piece, game, new SearchAlgorithm(new EvaluationFunction()), 9);
		}

		/// <summary>
		/// Every reply of the opponent is tried; the AI answers with its own pick each time.
		/// </summary>
		private static void PlayAll(TicTacToe.Game game, AIHard ai, List<string> losses)
		{
			if (game.isGameOver)
			{
				if (game.winner == TicTacToe.Game.SwitchPiece(ai.piece)) losses.Add(game.ToString());
				return;
			}
			Move move;
			if (game.turn == ai.piece)
			{
				Assert.True(ai.TryGetMove(out move));
				Assert.True(game.MakeMove(move));
				PlayAll(game, ai, losses);
				game.UndoMove(out move);
				return;
			}
			for (int i = 0; i < 9; i++)
			{
				if (game.MakeMove(new Move(i / 3, i % 3, game.turn)))
				{
					PlayAll(game, ai, losses);
					game.UndoMove(out move);
				}
			}
		}

		[Theory]
		[InlineData(Piece.X)]
		[InlineData(Piece.O)]
		public void HardAiNeverLosesAgainstAnyLineOfPlay(Piece aiPiece)
		{
			var game = new TicTacToe.Game();
			var losses = new List<string>();
			PlayAll(game, Hard(aiPiece, game), losses);
			Assert.Empty(losses);
			Assert.Equal(0, game.moveCount);
		}

		[Theory]
		// X completes its own row rather than blocking O's.
		[InlineData("XX.OO....", Piece.X, 0, 2)]
		// O has no line of its own and must block X's column.
		[InlineData("X..XO....", Piece.O, 2, 0)]
		public void HardAiTakesTheWinOrBlocksTheLoss(string cells, Piece aiPiece, int ln, int col)
		{
			var game = Setup(cells);
			for (int round = 0; round < 10; round++)
			{
				Move move;
				Assert.True(Hard(aiPiece, game).TryGetMove(out move));
				Assert.Equal((ln, col, aiPiece), (move.ln, move.col, move.piece));
				Assert.Equal(cells, game.ToString().Replace(System.Environment.NewLine, ""));
			}
		}

		[Fact]
		public void GameRejectsIllegalMovesAndUndoReopensAWonGame()
		{
			var game = Setup("XX.OO....");
			// Out of turn, on a taken cell, off the board.
			Assert.Equal((false, false, false), (game.MakeMove(new Move(0, 2, Piece.O)),
				game.MakeMove(new Move(0, 0, Piece.X)), game.MakeMove(new Move(3, 0, Piece.X))));
			Assert.True(game.MakeMove(new Move(0, 2, Piece.X)));
			Assert.Equal((true, Piece.X, 3), (game.isGameOver, game.winner, game.winRow.Length));
			Assert.False(game.MakeMove(new Move(1, 2, Piece.O)));

			Move undone;
			Assert.True(game.UndoMove(out undone));
			Assert.Equal((false, Piece.None, Piece.X), (game.isGameOver, game.winner, game.turn));
			Assert.True(game.MakeMove(new Move(1, 2, Piece.X)));
		}
	}
}
