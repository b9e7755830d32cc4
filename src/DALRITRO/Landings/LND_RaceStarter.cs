/*
 * Starts the move from the landing to a race scene. It preloads the target scene and raises
 * onRaceIsStarting, then fades master audio, fades the eclipse overlay and slides the camera to an
 * exit point, all at once and all timed by one preset. The scene is loaded only when the eclipse
 * fade finishes.
 */
using System;
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
	public class LND_RaceStarter : MonoBehaviour
	{
		public static event Action onRaceIsStarting;

		[SerializeField] private LND_RaceStarterPreset _preset;

		[SerializeField] private UIEclipse _eclipse;

		[SerializeField] private Transform _cameraOutPoint;
		[SerializeField] private Transform _cameraTransform;

		private bool _isStarting;

		private SceneName _nextSceneName;

		public void StartRace(SceneName nextSceneName)
		{
			// One-shot guard: nothing resets the flag, so later calls are ignored even when they
			// pass a different scene.
			if(_isStarting)
				return;

			_isStarting = true;

			_nextSceneName = nextSceneName;

			UnityAutoSingleton<SceneLoadManager>.I.PreloadSceneAsync(nextSceneName);

			onRaceIsStarting.InvokeSafe();
			FadeOutAudio();
			FadeOutEclipse();
			MoveCamera();
		}

		private void FadeOutAudio()
		{
			UnityAutoSingleton<GameplayMixerManager, UnityAutoSingleton.ImmortalAspect,
				                   GameplayMixerManager.ResourceAspect>.I.server
			                                             .FadeMasterVolume(_preset.audioEndVolume,
				                                             _preset.audioFadeOutDuration,
				                                             _preset.audioFadeDelay,
			    	                                         false, _preset.audioEase);
		}

		private void FadeOutEclipse()
		{
			// The callback runs after the fade, so it reads the scene name that StartRace stored
			// in the field.
			EclipseHelper.Fade(_eclipse, _preset.eclipse, () =>
			{
				UnityAutoSingleton<SceneLoadManager>.I.LoadScene(_nextSceneName);
			});
		}

		private void MoveCamera()
		{
			var endX = _cameraOutPoint.localPosition.x;
			_cameraTransform.DOLocalMoveX(endX, _preset.cameraMoveDuration)
			                .SetEase(_preset.cameraMoveEase);
		}
	}
}
