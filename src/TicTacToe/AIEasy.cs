/*
 * Easy AI player that hands both decisions to the injected search, asking it for the worst move
 * for its own piece.
 */
using UnityEngine;

namespace TicTacToe {
    public class AIEasy : AIBase {
        public AIEasy(Piece piece, Game game, ISearchAlgorithm search) : base(piece, game, search) { }

        public override bool TryGetMove(out Move move) {
            return _search.TryFindWorstMove(_game, _piece, out move);
        }

        public override bool WillBeDraw(Piece turn) {
            // Passes the piece switched from this AI's own, alongside the given turn.
            return _search.WillBeDraw(_game, turn, Game.SwitchPiece(_piece), 9);
        }
    }
}
