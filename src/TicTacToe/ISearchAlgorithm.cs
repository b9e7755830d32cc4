/*
 * Search contract over a Game. WillBeDraw and TryFindBestMove take the max piece and a depth,
 * while TryFindWorstMove needs only the current piece; each Try method returns a bool and passes
 * the move out.
 */
namespace TicTacToe
{
    public interface ISearchAlgorithm
    {
        bool WillBeDraw(Game game, Piece current, Piece max, int depth);
        bool TryFindBestMove(Game game, Piece current, Piece max, int depth, out Move bestMove);
        bool TryFindWorstMove(Game game, Piece current, out Move worstMove);
    }
}
