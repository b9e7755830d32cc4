/*
 * Builds a new tic-tac-toe game from the inspector settings and passes it to the board. Difficulty
 * selects AIEasy or AIHard; both use the same search with a fresh evaluation function. The AI
 * takes X when it is set to start and O otherwise. New Game repeats the whole setup, and Undo is
 * passed on to the board.
 */
using System;
using UnityEngine;

namespace TicTacToe
{
    public class UIGameManager : MonoBehaviour
    {
        private enum AIDifficulty
        {
            Easy = 0,
            Hard = 1,
        }

        [SerializeField]             private AIDifficulty  _aiDifficulty = AIDifficulty.Hard;
        [SerializeField]             private bool          _aiStartsGame = true;
        [SerializeField]             private UIBoardManager _boardManager = null;
        /// <summary>
        /// Search depth for AIHard. A value of 9 is enough to cover every empty cell of a 3x3
        /// board.
        /// </summary>
        [SerializeField, Range(1,9)] private int           _aiHardDepthSearch = 9;

        private Game _game;
        private AIBase _ai;

        private void Awake()
        {
            Init();
        }

        /// <summary>
        /// Every call creates a new Game and AI. UIBoardManager.Init removes the handler from the
        /// previous game.
        /// </summary>
        private void Init()
        {
            switch (_aiDifficulty)
            {
                case AIDifficulty.Easy:
                    InitEasyGame();
                    break;

                case AIDifficulty.Hard:
                    InitHardGame();
                    break;
            }
        }

        private void InitEasyGame()
        {
            var search = new SearchAlgorithm(new EvaluationFunction());

            if (_aiStartsGame)
            {
                _game = new Game();
                _ai = new AIEasy(Piece.X, _game, search);
                _boardManager.Init(_game, _ai);

            }
            else
            {
                _game = new Game();
                _ai = new AIEasy(Piece.O, _game, search);
                _boardManager.Init(_game, _ai);
            }
        }

        private void InitHardGame()
        {
            var search = new SearchAlgorithm(new EvaluationFunction());

            if (_aiStartsGame)
            {
                _game = new Game();
                _ai = new AIHard(Piece.X, _game, search, _aiHardDepthSearch);
                _boardManager.Init(_game, _ai);

            }
            else
            {
                _game = new Game();
                _ai = new AIHard(Piece.O, _game, search, _aiHardDepthSearch);
                _boardManager.Init(_game, _ai);
            }
        }

        /// <summary>
        /// Rebuilds from the current serialized fields, so difficulty or start-side changes take
        /// effect on the next game.
        /// </summary>
        public void OnNewGameButtonPress()
        {
            Init();
        }

        public void OnUndoButtonPress()
        {
            _boardManager.UndoMove();
        }
    }
}
