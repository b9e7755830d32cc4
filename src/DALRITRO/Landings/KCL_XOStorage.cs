/*
 * Serializable save data for the tic-tac-toe board; a fresh instance starts in Hard mode with a
 * new game.
 */
using TicTacToe;

namespace DALRITRO.Landings
{
    [System.Serializable]
    public class KCL_XOStorage
    {
        public XOGameMode mode;
        public Game game;

        public KCL_XOStorage()
        {
            mode = XOGameMode.Hard;
            game = new Game();
        }
    }
}
