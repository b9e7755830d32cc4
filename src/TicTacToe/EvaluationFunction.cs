namespace TicTacToe
{
	/// <summary>
	/// Scores a board for the max piece: a win or loss gives the win values, a full board without
	/// a line the draw value, otherwise each line still open to only one side adds that side's one
	/// or two value. The one and two values are even and the draw value odd, so an unfinished
	/// board never scores as a draw (the search stops at the draw value).
	/// </summary>
	public class EvaluationFunction : IEvaluationFunction
	{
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

		public int drawValue
		{
			get { return 1; }
		}

		public int maxOneValue
		{
			get { return 2; }
		}

		public int minOneValue
		{
			get { return -2; }
		}

		public int maxTwoValue
		{
			get { return 20; }
		}

		public int minTwoValue
		{
			get { return -20; }
		}

		public int maxWinValue
		{
			get { return 1000; }
		}

		public int minWinValue
		{
			get { return -1000; }
		}

		public int Evaluate(Game game, Move prevMove, Piece max)
		{
			Piece[,] board = game.board;
			Piece min = Game.SwitchPiece(max);
			int score = 0;
			bool isFull = true;

			for (int i = 0; i < kLines.Length; i++)
			{
				int[] line = kLines[i];
				int maxCount = 0;
				int minCount = 0;
				for (int k = 0; k < line.Length; k += 2)
				{
					Piece cell = board[line[k], line[k + 1]];
					if (cell == max)
					{
						maxCount++;
					}
					else if (cell == min)
					{
						minCount++;
					}
					else
					{
						isFull = false;
					}
				}

				if (maxCount == 3)
				{
					return this.maxWinValue;
				}
				if (minCount == 3)
				{
					return this.minWinValue;
				}
				if (minCount == 0)
				{
					score += maxCount == 2 ? this.maxTwoValue : (maxCount == 1 ? this.maxOneValue : 0);
				}
				else if (maxCount == 0)
				{
					score += minCount == 2 ? this.minTwoValue : (minCount == 1 ? this.minOneValue : 0);
				}
			}

			return isFull ? this.drawValue : score;
		}
	}
}
