/*
 * Runs the boss race for this biome. After the base manager starts, it wires up the music, clash
 * and win controllers, then picks either a scripted first-time intro or a shorter usual opening.
 * The intro flag is read from the save slot in AwakeInternal and cleared when the intro starts.
 * Both openings start the crow and later the clash; the intro holds gameplay generation off until
 * the crow finishes its first flight. Passing a distance marker can unlock a travel-book photo.
 */
namespace DDB
{
	using System.Collections;
	using BagBoy;
	using Reactions;
	using DALRITRO.Utilities;
	using TravelBook;
	using UnityEngine;

	public class DDB_Manager : BaseBossRaceManager
	{
		[Header("Main")]
		[SerializeField]
		private DDB_WinController _winController;
		[SerializeField]
		private ReverseDistanceMarkerGenerator _markerGenerator;
		[SerializeField]
		private DDB_OstController _ostController;
		[Header("Boss")]
		[SerializeField]
		private DDB_Crow _crow;
		[SerializeField]
		private DDB_ClashController _clash;
		[SerializeField]
		private Dialogue _introDialogue0;
		[SerializeField]
		private Dialogue _introDialogue1;
		[Header("IntroStage")]
		[SerializeField]
		private float _introDialogue0Delay = 5f;
		[SerializeField]
		private float _introDialogue1Delay = 3.5f;
		[SerializeField]
		private float _introClashDelay = 2.5f;
		[Header("UsualStage")]
		[SerializeField]
		private DialogueContainer _usualDialogues;
		[SerializeField]
		private float _usualDialogueDelay = 5f;
		[SerializeField]
		private float _usualClashDelay = 3.5f;

		private bool _isIntro;

		public bool isIntro { get { return _isIntro; } }

		protected override void AwakeInternal()
		{
			base.AwakeInternal();

			InitIntro();
		}

		protected override void StartInternal()
		{
			base.StartInternal();

			// The controllers are set up before Run because both openings call _ostController.Run
			// and _clash.Run.
			_ostController.Init(_vehicle, _markerGenerator);
			_clash.Init(_vehicle);
			_winController.Init(_ostController);

			Run();
		}

		protected override void InitInternal()
		{
			base.InitInternal();

			Subscribe();
		}

		protected override void OnDestroyInternal()
		{
			base.OnDestroyInternal();

			Unsubscribe();
		}

		private void InitIntro()
		{
			_isIntro = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.sessionBiomeData.dd.boss.intro;
		}

		private IEnumerator IntroCoroutine()
		{
			_ostController.Run();
			DisableGameplayGeneration();

			yield return new WaitForSeconds(_introDialogue0Delay);

			_dialoguePlayer.Play(_introDialogue0);

			// Waits for the first dialogue to end before the crow rises from beneath.
			yield return _dialoguePlayer.wait;

			_crow.Run(true);

			yield return new WaitForSeconds(_introDialogue1Delay);

			_dialoguePlayer.Play(_introDialogue1);

			var mapWait = _crow.wait;

			// Resumes once the crow completes its first outer segment, while the second dialogue
			// may still be playing.
			yield return mapWait;

			EnableGameplayGeneration();

			yield return new WaitForSeconds(_introClashDelay);
			_clash.Run();
		}

		private IEnumerator UsualCoroutine()
		{
			ShowBagAfterDelay(1f);

			EnableGameplayGeneration();
			_ostController.Run();

			// Entering from the side makes the crow ready at once, so nothing waits on it here.
			_crow.Run(false);

			yield return new WaitForSeconds(_usualDialogueDelay);

			_dialoguePlayer.Play(_usualDialogues.GetRandomDialogue());

			yield return new WaitForSeconds(_usualClashDelay);
			_clash.Run();
		}

		private void Run()
		{
			if(_isIntro)
			{
				// Cleared before the intro plays so later sessions take the usual opening.
				UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.sessionBiomeData.dd.boss.intro = false;

				StartCoroutine(IntroCoroutine());
			}
			else
			{
				StartCoroutine(UsualCoroutine());
			}
		}

		private void EnableGameplayGeneration()
		{
			_reactionController.enabled = true;
			_worldBuilder.mushroomGenerator.enabled = true;
			_worldBuilder.obstacleGenerator.enabled = true;
			_worldBuilder.powerupGenerator.enabled = true;
			// Markers count from the world moment at which generation is switched back on.
			_markerGenerator.startMoment = _worldBuilder.moment;
			_markerGenerator.enabled = true;
			_uiController.ShowUI(false);
		}

		private void DisableGameplayGeneration()
		{
			_reactionController.enabled = false;
			_worldBuilder.mushroomGenerator.enabled = false;
			_worldBuilder.obstacleGenerator.enabled = false;
			_worldBuilder.powerupGenerator.enabled = false;
			_markerGenerator.enabled = false;
			_uiController.HideUI(true);
		}

		private void OnMarkerPass(int index, int total, float actualDistance)
		{
			// Only the marker with index 1 unlocks the boss photo; other passes are ignored.
			if(index == 1)
			{
				TravelBookManager.I.UnlockPhoto(ContentName.DD_Photo_Boss, false);
			}
		}

		private void Subscribe()
		{
			BaseDistanceMarker.onPass += OnMarkerPass;
		}

		/// <summary>
		/// BaseDistanceMarker.onPass is static, so removing the handler on destroy stops the event
		/// from holding and calling a destroyed manager.
		/// </summary>
		private void Unsubscribe()
		{
			BaseDistanceMarker.onPass -= OnMarkerPass;
		}
	}
}
