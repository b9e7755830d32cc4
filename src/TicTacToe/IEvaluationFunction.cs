/*
 * Scoring contract with paired max and min values for one, two and win, plus a draw value.
 * Evaluate scores a game after prevMove relative to the given max piece.
 */
namespace TicTacToe
{
    public interface IEvaluationFunction
    {
        int drawValue { get; }
        int maxOneValue { get; }
        int minOneValue { get; }
        int maxTwoValue { get; }
        int minTwoValue { get; }
        int maxWinValue { get; }
        int minWinValue { get; }
        int Evaluate(Game game, Move prevMove, Piece max);
    }
}
