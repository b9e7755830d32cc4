/*
 * Connects a Game and an AI player to nine cell buttons. A human click goes to Game.MakeMove. On
 * success the cells are locked, the piece is drawn, and an AI move is scheduled after a short
 * delay. When the AI move is accepted, the empty cells are unlocked again. Game over locks every
 * cell. At most one delayed AI move is pending at a time, and Init and UndoMove cancel it.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace TicTacToe
{
    public class UIBoardManager : MonoBehaviour
    {
        [SerializeField] private UICellController[] _cells = null;
        [SerializeField] private float _aiMoveDelay = 0.2f;

        private Game _game;
        private Piece _humanPiece;
        private AIBase _ai;
        /// <summary>
        /// Handle for the pending delayed AI move, kept so that it can be cancelled before another
        /// is started.
        /// </summary>
        private Coroutine _aiMoveCoroutine;

        protected void OnDestroy()
        {
            Unsubscribe();
        }

        /// <summary>
        /// Removes the handler from the previous game and drops any pending AI move before
        /// switching games. The human plays the piece opposite the AI. An AI move is scheduled
        /// whoever starts; whether it is played is decided by the AI and by Game.MakeMove.
        /// </summary>
        public void Init(Game game, AIBase ai)
        {
            Unsubscribe();

            CoroutineUtility.StopCoroutineSafe(this, ref _aiMoveCoroutine);

            _game = game;
            _ai = ai;
            _humanPiece = Game.SwitchPiece(_ai.piece);

            InitCells();
            Subscribe();

            MakeAIMoveWithDelay();
        }

        /// <summary>
        /// Takes back one move. The pending AI move is cancelled so it cannot be replayed at once,
        /// and the cell locks then follow whose turn it is.
        /// </summary>
        public void UndoMove()
        {
            if (_game.UndoMove(out var move))
            {
                CoroutineUtility.StopCoroutineSafe(this, ref _aiMoveCoroutine);
                SetPiece(move.ln, move.col, Piece.None);
                SetCellsLockState();
            }
        }

        /// <summary>
        /// Returns false when the coordinate maps outside the cell array. This keeps MakeAIMove
        /// from unlocking the board.
        /// </summary>
        private bool SetPiece(int ln, int col, Piece piece)
        {
            var cellIndex = Game.TranslateCoordFrom2DTo1D(ln, col);

            if (cellIndex < 0 || cellIndex >= _cells.Length)
            {
                return false;
            }

            _cells[cellIndex].SetPiece(piece);

            return true;
        }

        private void SetCellsLockState()
        {
            if (false == _game.IsTurn(_humanPiece))
            {
                LockCells();
            }
            else
            {
                UnlockCells();
            }
        }

        private void Subscribe()
        {
            _game.onGameOver += OnGameOver;
        }

        private void Unsubscribe()
        {
            if (_game != null)
            {
                _game.onGameOver -= OnGameOver;
            }
        }

        private void OnGameOver()
        {
            LockCells();
        }

        /// <summary>
        /// Cells are locked before the AI is scheduled so the human cannot place a second piece in
        /// the meantime.
        /// </summary>
        public void OnCellTriggered(UICellController cell)
        {
            var move = new Move(cell.line, cell.column, _humanPiece);
            var result = _game.MakeMove(move);

            if (result)
            {
                LockCells();
                cell.SetPiece(_humanPiece);
                PrintDrawPrediction();
                MakeAIMoveWithDelay();
            }
        }

        private void MakeAIMoveWithDelay()
        {
            CoroutineUtility.StopCoroutineSafe(this, ref _aiMoveCoroutine);

            _aiMoveCoroutine = CoroutineUtility.Invoke(this, MakeAIMove, _aiMoveDelay);
        }

        /// <summary>
        /// Cells are unlocked only when the AI's move is accepted and drawn. If the AI has no move,
        /// the board stays locked.
        /// </summary>
        private void MakeAIMove()
        {
            if (_ai.TryGetMove(out var move))
            {
                if (_game.MakeMove(move) && SetPiece(move.ln, move.col, move.piece))
                {
                    UnlockCells();
                    PrintDrawPrediction();
                }
            }
        }

        /// <summary>
        /// Gives the cell at index l*3+c the coordinate (l,c). SetPiece looks cells up through
        /// Game.TranslateCoordFrom2DTo1D, so the two mappings must agree. Through cell.Init, each
        /// cell is also cleared and made clickable.
        /// </summary>
        private void InitCells()
        {
            var cellIndex = 0;
            for (int l = 0; l < 3; l++)
            {
                for (int c = 0; c < 3; c++)
                {
                    _cells[cellIndex].Init(this, l, c);

                    cellIndex++;
                }
            }
        }

        private void LockCells()
        {
            for (int i = 0, count = _cells.Length; i < count; i++)
            {
                _cells[i].Lock();
            }
        }

        private void UnlockCells()
        {
            for (int i = 0, count = _cells.Length; i < count; i++)
            {
                _cells[i].Unlock();
            }
        }

        public void PrintBoard()
        {
        }

        public void PrintDrawPrediction()
        {
            var willBeDraw = _ai.WillBeDraw(_game.turn);
            var winner = _game.turn;
            var ai = _ai.piece;
        }
    }
}
