/*
 * Shows the world map's progress through the biomes whenever the map art opens in its Open view.
 * Awake reads the current biome and the last biome already shown from the save. On opening,
 * everything up to the last shown biome appears at once, then a coroutine animates routes, break
 * points and fog patches up to the current biome, and the progress is saved. Closing stops the
 * animation and settles running tweens.
 */
using System.Collections;
using System.Collections.Generic;

using BitStrap;
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

using DALRITRO.Utilities;

public class WorldMap : MonoBehaviour
{
	private BiomeName _currentBiome;
	private BiomeName _lastRemarkedBiome;

	private Coroutine _walkCoroutine;

	[SerializeField]
	private MapRoute[] _routes;
	[SerializeField]
	private MapPatch[] _patches;
	[SerializeField]
	private MapBreakPoint[] _breakPoints;
	[SerializeField]
	private MapArt _mapArt;

	private void Awake()
	{
		CaprureBiomesRemarkProgress();
		Subscribe();
	}

	private void OnDestroy()
	{
		Unsubscribe();
	}

	private void Subscribe()
	{
		Art.onOpen += OnArtOpen;
		Art.onClosed += OnArtClosed;
	}

	private void Unsubscribe()
	{
		Art.onOpen -= OnArtOpen;
		Art.onClosed -= OnArtClosed;
	}

	private void OnArtOpen(Art art)
	{
		if (art.artName == ArtName.Map && _mapArt.artView == MapArt.ArtView.Open)
		{
			ShowRemarkedRoutes();
			ShowRemarkedBreakPoints();
			ShowRemarkedPatches();
			ShowUnremarkedBiomes();

			// This must follow ShowUnremarkedBiomes, because the coroutine reads
			// _lastRemarkedBiome before its first yield and saving first would leave nothing to
			// animate. Saving at once also means each step animates only once.
			SaveBiomeRemarkProgress();
		}
	}

	private void OnArtClosed(Art art, bool used)
	{
		if (art.artName == ArtName.Map && _mapArt.artView == MapArt.ArtView.Open)
		{
			for (int i = 0, count = _routes.Length; i < count; i++)
			{
				_routes[i].OnMapClosed();
			}

			for (int i = 0, count = _patches.Length; i < count; i++)
			{
				_patches[i].OnMapClosed();
			}

			CoroutineUtility.StopCoroutineSafe(this, ref _walkCoroutine);
		}
	}

	private void CaprureBiomesRemarkProgress()
	{
		_currentBiome = BiomeManager.I.biomeName;
		_lastRemarkedBiome = SaveManager.I.activeSlot.lastRemarkedBiome.value;
	}

	private void SaveBiomeRemarkProgress()
	{
		_lastRemarkedBiome = _currentBiome;
		SaveManager.I.activeSlot.lastRemarkedBiome = _lastRemarkedBiome;
	}

	private void ShowRemarkedBreakPoints()
	{
		int remarkedBiomeIndex = (int)_lastRemarkedBiome;
		for (int i = 0, count = _breakPoints.Length; i < count; i++)
		{
			// Route i shows below the remarked index and break point i up to and including it. For
			// example, a remarked index of 2 shows routes 0 and 1 and break points 0 to 2.
			bool isBreakPointRemarked = i <= remarkedBiomeIndex;
			_breakPoints[i].Show(isBreakPointRemarked);
		}
	}

	private void ShowRemarkedRoutes()
	{
		int remarkedBiomeIndex = (int)_lastRemarkedBiome;
		for (int i = 0, count = _routes.Length; i < count; i++)
		{
			bool isRouteRemarked = i < remarkedBiomeIndex;
			_routes[i].Show(isRouteRemarked);
		}
	}

	private void ShowRemarkedPatches()
	{
		for (int i = 0, count = _patches.Length; i < count; i++)
		{
			_patches[i].UpdateState(_lastRemarkedBiome);
		}
	}

	private void ShowUnremarkedBiomes()
	{
		_walkCoroutine = StartCoroutine(ShowUnremarkedRoutes());
	}

	private IEnumerator ShowUnremarkedRoutes()
	{
		int routesCount = _routes.Length;
		int breakPointsCount = _breakPoints.Length;
		int patchesCount = _patches.Length;

		int currentBiomeIndex = (int)_currentBiome;
		int lastRemarkedBiomeIndex = (int)_lastRemarkedBiome;

		// Each step walks route routeIndex, shows break point routeIndex + 1 and draws patch
		// routeIndex. For example, going from index 2 to 4 runs route 2, break point 3, patch 2,
		// then route 3, break point 4, patch 3. Indices past an array's end are skipped.
		int routeIndex = lastRemarkedBiomeIndex;
		while (routeIndex < currentBiomeIndex)
		{
			// Show route
			if (routeIndex < routesCount)
			{
				Tween walkRouteTween = _routes[routeIndex].WalkRoute();
				yield return walkRouteTween.WaitForCompletion();
			}

			// Show break point
			int breakPointIndex = routeIndex + 1;
			if (breakPointIndex < breakPointsCount)
			{
				MapBreakPoint breakPoint = _breakPoints[breakPointIndex];
				breakPoint.Show(true);

				// A realtime wait, like the tweens' SetUpdate(true), keeps running with the time
				// scale at zero.
				yield return new WaitForSecondsRealtime(breakPoint.delay);
			}

			// Draw fog patch
			if (routeIndex < patchesCount)
			{
				MapPatch fogPatch = _patches[routeIndex];
				if (!fogPatch.isEnabled && fogPatch.IsUnlocked(_currentBiome))
				{
					Tween drawFogPatchTween = fogPatch.DrawPatch();
					yield return drawFogPatchTween.WaitForCompletion();
				}
			}

			++routeIndex;
		}
	}
}
