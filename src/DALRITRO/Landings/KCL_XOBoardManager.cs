/*
 * Runs a saved tic-tac-toe game against a computer player on a set of cell controllers. Init loads
 * mode and game from the active save slot, builds the AI, mirrors the board onto the cells and may
 * make one computer move. Player moves come in through MakePlayerMove. After each move
 * CheckGameOver handles a win, a draw or an ongoing game, and SaveState writes the game back to
 * the save.
 */
using System;
using DALRITRO.Utilities;
using TicTacToe;
using UnityEngine;

namespace DALRITRO.Landings
{
	public class KCL_XOBoardManager : MonoBehaviour
	{
		private const int kAIDepth = 9;

		[SerializeField]
		private AudioSource _winAudio;

		[SerializeField]
		private AudioSource _failAudio;

		[SerializeField]
		private KCL_WorldRouteHelper _routeHelper;

		[SerializeField]
		private KCL_XOCellController[] _cells;

		private Piece _playerPiece;

		private Game _game;

		private AIBase _ai;

		private KCL_XOStorage _storage;

		private bool _areRoutesSet;

		public event Action onPlayerWin;

		private void OnDestroy()
		{
			SaveState();
		}

		public void Init(bool makeAIMove)
		{
			var storage = (UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.xoStorage);
			var mode = storage.mode;

			// With mode None nothing is set up and _game is not assigned, which
			// CanPlayerWinOnNextMove and SaveState check for.
			if (mode == XOGameMode.None)
			{
				return;
			}

			_storage = storage;
			InitGame(mode);
			InitCells();
			CheckGameOver();

			// A board already locked as won or drawn takes no computer move.
			if (makeAIMove && !_game.isGameOver && !_ai.WillBeDraw(_game.turn))
			{
				MakeAIMove();
			}
		}

		private void InitGame(XOGameMode mode)
		{
			switch (mode)
			{
				case XOGameMode.Easy:
					InitEasyGame();
					break;
				case XOGameMode.Hard:
					InitHardGame();
					break;
			}
		}

		private void InitEasyGame()
		{
			var algorithm = (new SearchAlgorithm(new EvaluationFunction()));
			_game = (_storage.game);
			// The computer plays O and the player X.
			_ai = (new AIEasy(Piece.O, _game, algorithm));
			_playerPiece = Piece.X;
		}

		private void InitHardGame()
		{
			var algorithm = (new SearchAlgorithm(new EvaluationFunction()));
			_game = (_storage.game);
			// Hard swaps sides: the computer plays X with search depth kAIDepth, and the player
			// plays O.
			_ai = (new AIHard(Piece.X, _game, algorithm, kAIDepth));
			_playerPiece = (Piece.O);
		}

		private void InitCells()
		{
			var board = _game.board;
			var i = 0;

			for (var line = 0; line < 3; ++line)
			{
				for (var column = 0; column < 3; ++column)
				{
					var cell = _cells[i++];
					cell.Init(this, line, column);
					cell.SetPiece(board[line, column], false);
				}
			}
		}

		private void ClearCells()
		{
			for (int i = 0, count = _cells.Length; i < count; ++i)
			{
				var cell = _cells[i];
				// Unlock comes first because SetPiece ignores locked cells.
				cell.Unlock();
				cell.SetPiece(Piece.None, false);
			}
		}

		public void OnBoardPress()
		{
			// Any board press restarts as an Easy game with a fresh Game, stored before
			// InitEasyGame reads _storage.game.
			_storage.mode = XOGameMode.Easy;
			_storage.game = new Game();
			_routeHelper.SetWithXOCells();
			_routeHelper.ShowCentreCellBacklight();
			_failAudio.Play();
			InitEasyGame();
			ClearCells();
		}

		public bool CanPlayerWinOnNextMove()
		{
			return ((_game != null) && (!_game.isGameOver) && _game.HasTwoInRow(_playerPiece));
		}

		public void MakePlayerMove(KCL_XOCellController cell)
		{
			// If the latest move is the player's, it is undone and its cell cleared, so the
			// player's last piece moves to the new cell instead of adding another.
			if (_game.HasPrevMoveBeenMadeBy(_playerPiece) && _game.UndoMove(out var prevMove))
			{
				ShowPiece(prevMove.ln, prevMove.col, Piece.None, false);
			}

			var move = new Move(cell.line, cell.column, _playerPiece);

			// The computer does not answer here; MakeAIMove is only called from Init.
			if (_game.MakeMove(move))
			{
				cell.SetPiece(_playerPiece, true);
				CheckGameOver();
				SaveState();
			}
		}

		private void MakeAIMove()
		{
			if ((_game.IsTurn(_ai.piece)) && (_ai.TryGetMove(out var move)) && _game.MakeMove(move))
			{
				ShowPiece(move.ln, move.col, move.piece, false);
				CheckGameOver();
				SaveState();
			}
		}

		private void CheckGameOver()
		{
			if (_game.isGameOver)
			{
				OnGameOver();
			}
			else
			{
				OnGameContinue();
			}
		}

		private void OnGameOver()
		{
			var winner = _game.winner;

			if (winner != Piece.None)
			{
				OnWin(winner);
			}
			else
			{
				OnDraw();
			}
		}

		private void OnGameContinue()
		{
			// A game the AI foresees as a draw is ended as one now.
			if (_ai.WillBeDraw(_game.turn))
			{
				OnDraw();
			}
			else if (!_areRoutesSet)
			{
				_areRoutesSet = true;
				_routeHelper.SetWithXOCells();
			}
		}

		private void OnWin(Piece winner)
		{
			BlinkWinLine();
			LockCells();

			// A player win clears the saved mode, so Init on this storage returns early; a
			// computer win routes to the board and lights it instead.
			if (winner == _playerPiece)
			{
				_storage.mode = XOGameMode.None;
				_routeHelper.SetWithoutXO();
				_winAudio.Play();
				onPlayerWin.InvokeSafe();
			}
			else
			{
				_routeHelper.SetWithXOBoard();
				_routeHelper.ShowBoardBacklight();
			}
		}

		private void OnDraw()
		{
			BlinkAndLockAllCells();
			_routeHelper.SetWithXOBoard();
			_routeHelper.ShowBoardBacklight();
		}

		private void BlinkAndLockAllCells()
		{
			for (int i = 0, count = _cells.Length; i < count; ++i)
			{
				var cell = _cells[i];
				cell.Blink();
				cell.Lock();
			}
		}

		private void BlinkWinLine()
		{
			var winRow = _game.winRow;

			for (int i = 0, count = winRow.Length; i < count; ++i)
			{
				var coord = winRow[i];
				BlinkCell(coord.ln, coord.col);
			}
		}

		private void BlinkCell(int ln, int col)
		{
			var cellIndex = Game.TranslateCoordFrom2DTo1D(ln, col);

			// Coordinates outside _cells are skipped, here and in ShowPiece.
			if (IsValidCellIndex(cellIndex))
			{
				_cells[cellIndex].Blink();
			}
		}

		private void LockCells()
		{
			for (int i = 0, count = _cells.Length; i < count; ++i)
			{
				_cells[i].Lock();
			}
		}

		private void ShowPiece(int ln, int col, Piece piece, bool withSound)
		{
			var cellIndex = Game.TranslateCoordFrom2DTo1D(ln, col);

			if (IsValidCellIndex(cellIndex))
			{
				_cells[cellIndex].SetPiece(piece, withSound);
			}
		}

		private bool IsValidCellIndex(int i)
		{
			return (i >= 0) && (i < _cells.Length);
		}

		private void SaveState()
		{
			// Also called from OnDestroy, where _game is unset if Init returned early.
			if (_game != null)
			{
				_storage.game = _game;
			}
		}
	}
}
