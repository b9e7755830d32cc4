using System;
using DALRITRO.Intro;
using DALRITRO.Landings;
using TicTacToe;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using static LandingStoryTests;

	[Collection("Engine")]
	public class LandingBoardTests : SaveFolderTest
	{

		// KCL's tic-tac-toe board on a new game (hard: the computer plays X and starts). Each visit the computer
		// makes its move; the player's piece, placed by pressing a cell, is kept in the slot's board (saved with the
		// slot); a second press in the same visit moves that piece instead of adding one.
		[Fact]
		public void TheComputerMovesOncePerVisitAndThePlayersMoveIsKeptInTheSlot()
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			Boot();
			KCL_XOStorage storage = SaveManager.I.activeSlot.xoStorage;
			Assert.Equal(XOGameMode.Hard, storage.mode);

			(KCL_XOBoardManager board, KCL_XOCellController[] cells) = Board();
			board.Init(true);
			Assert.Equal(1, storage.game.moveCount);
			Assert.Equal(Piece.O, storage.game.turn);

			KCL_XOCellController free = Array.Find(cells, c => storage.game.board[c.line, c.column] == Piece.None);
			free.OnCellTriggered();
			Assert.Equal(2, storage.game.moveCount);
			Assert.Equal(Piece.O, storage.game.board[free.line, free.column]);

			KCL_XOCellController other = Array.Find(cells, c => c != free && storage.game.board[c.line, c.column] == Piece.None);
			other.OnCellTriggered();
			Assert.Equal(2, storage.game.moveCount);
			Assert.Equal(Piece.None, storage.game.board[free.line, free.column]);
			Assert.Equal(Piece.O, storage.game.board[other.line, other.column]);

			// The next visit, in a later session: the board is read from the saved slot and the computer answers.
			SaveManager.I.Save(true);
			EngineLoop.Reset();
			Boot();
			storage = SaveManager.I.activeSlot.xoStorage;
			Assert.Equal(Piece.O, storage.game.board[other.line, other.column]);
			(KCL_XOBoardManager next, _) = Board();
			next.Init(true);
			Assert.Equal(3, storage.game.moveCount);
			Assert.Equal(Piece.O, storage.game.board[other.line, other.column]);
			Assert.Equal(Piece.O, storage.game.turn);
		}

		// The board as KCL's scene holds it: nine cells and the world's route helper over the landing's zones.
		private static (KCL_XOBoardManager, KCL_XOCellController[]) Board()
		{
			GameObject zones = new GameObject("Zones");
			zones.SetActive(false);
			RaceZoneManager zoneManager = zones.AddComponent<RaceZoneManager>();
			Set(zones.AddComponent<IntroWorldZone>(), "_persistentBacklights", new BaseBacklight[0]);
			zoneManager.Init();

			KCL_WorldRouteHelper routes = new GameObject("Routes").AddComponent<KCL_WorldRouteHelper>();
			Set(routes, "_zoneManager", zoneManager);
			foreach (string name in new[] { "_callboardBacklight", "_shopBacklight", "_pointerBacklight", "_repairBoxBacklight", "_inventoryBagBacklight",
				"_petInventoryBagBacklight", "_mailboxBacklight", "_midRightCellBacklight", "_downRightCellBacklight", "_downLeftCellBacklight", "_boardBacklight" })
			{
				Set(routes, name, Backlight<WorldBacklightButton>(name));
			}

			KCL_XOBoardManager board = new GameObject("Board").AddComponent<KCL_XOBoardManager>();
			Set(board, "_winAudio", board.gameObject.AddComponent<AudioSource>());
			Set(board, "_failAudio", new GameObject("Fail").AddComponent<AudioSource>());
			Set(board, "_routeHelper", routes);
			KCL_XOCellController[] cells = new KCL_XOCellController[9];
			BaseBacklight[] cellBacklights = new BaseBacklight[9];
			for (int i = 0; i < 9; i++)
			{
				KCL_XOCellController cell = new GameObject("Cell" + i).AddComponent<KCL_XOCellController>();
				Set(cell, "_setAudio", cell.gameObject.AddComponent<AudioSource>());
				Set(cell, "_renderer", cell.gameObject.AddComponent<SpriteRenderer>());
				KCL_XOCellBacklightButton backlight = Backlight<KCL_XOCellBacklightButton>("CellBacklight" + i);
				Set(cell, "_backlight", backlight);
				cells[i] = cell;
				cellBacklights[i] = backlight;
			}
			Set(routes, "_cellBacklights", cellBacklights);
			Set(board, "_cells", cells);
			return (board, cells);
		}

		private static T Backlight<T>(string name) where T : BaseBacklight
		{
			// A world backlight sits under the object it lights.
			GameObject gameObject = new GameObject(name);
			gameObject.transform.SetParent(new GameObject(name + "Owner").transform, false);
			gameObject.SetActive(false);
			gameObject.AddComponent<BoxCollider2D>();
			T backlight = gameObject.AddComponent<T>();
			Set(backlight, "_route", new BacklightRoute());
			gameObject.SetActive(true);
			return backlight;
		}
	}
}
