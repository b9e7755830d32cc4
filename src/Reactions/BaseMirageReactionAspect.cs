/*
 * Plays delayed random phrases when a mirage controller raises its events. The generic base binds
 * OnMirageRun and OnMirageEnd to the serialized controller's onRun and onEnd in Init and removes
 * them in Clear; each handler schedules PlayRandomDialogue with the container and delay set in the
 * inspector. Each concrete subclass fixes the controller type so the field can be serialized, and
 * most add an onFeedback reaction; the deer one picks its delay and phrases by whether the Bell
 * art is unlocked. The whale one instead loops Chu's look-left pose from onAppear until onEnd.
 */
using UnityEngine;
using Mirage;
using DALRITRO.Utilities;

namespace Reactions {
	/// <summary>
	/// Общий класс для реакции на волшебные анти-эффекты мира.
	/// </summary>
	public abstract class BaseMirageReactionAspect<M> : BaseReactionAspect
		where M : BaseMirageController {
		//--------Fields:---------
		[SerializeField]
		protected M _mirageController;
		[Header("On Run")]
		[SerializeField]
		protected float _onRunDelay;
		/// <summary>
		/// Optional, so this container may be left empty; PlayRandomDialogue then plays nothing.
		/// </summary>
		[SerializeField, Optional]
		protected DialogueContainer _onRunDialogues;

		[Header("On End")]
		[SerializeField]
		protected float _onEndDelay;
		[SerializeField, Optional]
		protected DialogueContainer _onEndDialogues;
		//--------Define behaviour:---------
		protected BaseMirageReactionAspect(){
			_silenceProbability = 0;
		}
		//--------API methods:---------
		public override void Init(ReactionController controller, ReactionAspectHolder holder){
			base.Init(controller, holder);
			BaseSubscribe();
		}
		public override void Clear(){
			base.Clear();
			BaseUnsubscribe();
		}
		// -------------------------------
		protected void PlayRandomDialogue(DialogueContainer container){
			// если объект существует и не null
			if(null != container){
				// собираем взрывные фразы
				var dialogues = container.array;
				int count = dialogues.Length;
				// An empty array plays nothing, and a single element is taken directly: one phrase
				// always gives dialogues[0], three go through Random.
				if(count > 0){
					var selectedDialogue = (BaseDialogue)null;
					if(count > 1){
						selectedDialogue = dialogues.Random();
					}
					else {
						selectedDialogue = dialogues[0];
					}
					// проигрываем
					if(selectedDialogue){
						Play(selectedDialogue);
					}
				}
			}
		}

		protected virtual void OnMirageRun(){
			// запускаем запуск напареваний в миражах
			this.Invoke(() => {
				PlayRandomDialogue(_onRunDialogues);
			},
			_onRunDelay);
		}

		protected virtual void OnMirageEnd(){
			// запускаем запуск напареваний в миражах
			this.Invoke(() => {
				PlayRandomDialogue(_onEndDialogues);
			},
			_onEndDelay);
		}
		//--------Base Callbacks:---------


		//--------Base subscribe routines:---------
		private void BaseSubscribe(){
			// Both handlers are virtual, so these delegates call a subclass override; that is how
			// the whale aspect swaps the end phrase for stopping its pose loop.
			_mirageController.onRun += OnMirageRun;
			_mirageController.onEnd += OnMirageEnd;
		}

		private void BaseUnsubscribe(){
			_mirageController.onRun -= OnMirageRun;
			_mirageController.onEnd -= OnMirageEnd;
		}
		//-----------------------------------------
	}
	//===============================================
	/// <summary>
	/// Класс помощник, чтоб можно было
	/// сериализовать мираж для G Unity Inspector.
	/// </summary>
	public class CrowMirageReactionAspect : BaseMirageReactionAspect<CrowMirageController> {
	}
	//===============================================
	/// <summary>
	/// Класс помощник, чтоб можно было
	/// сериализовать мираж для G Unity Inspector.
	/// </summary>
	public class DeerMirageReactionAspect : BaseMirageReactionAspect<DeerMirageController> {
		//--------Data classes:---------
		[System.Serializable]
		private struct FeedbackData {
			public float delay;
			public DialogueContainer dialogues;

			/// <summary>
			/// Default sets only delay to zero and leaves dialogues unassigned until filled in the
			/// inspector.
			/// </summary>
			public static readonly FeedbackData Default = new FeedbackData(){
				delay = 0f
			};
		}
		//---------------------------------
		//--------Fields:---------
		[Header("On Feedback")]
		[SerializeField]
		private FeedbackData _bellFeedback = FeedbackData.Default;
		[SerializeField]
		private FeedbackData _noBellFeedback = FeedbackData.Default;
		//--------API methods:---------
		public override void Init(ReactionController controller, ReactionAspectHolder holder){
			base.Init(controller, holder);
			Subscribe();
		}
		public override void Clear(){
			base.Clear();
			Unsubscribe();
		}
		//--------Callbacks:---------
		private void OnMirageFeedback(){
			// An unlocked Bell selects _bellFeedback, otherwise _noBellFeedback.
			bool isBell = ItemManager.I.IsArtUnlocked(ArtName.Bell);
			// FeedbackData is a struct, so feedback is a copy taken at event time and the lambda
			// uses those values even if the fields change during the delay.
			var feedback = isBell ? _bellFeedback : _noBellFeedback;

			this.Invoke(() => {
				PlayRandomDialogue(feedback.dialogues);
			}, feedback.delay);
		}
		//--------Subscribe routines:---------
		private void Subscribe(){
			_mirageController.onFeedback += OnMirageFeedback;
		}
		private void Unsubscribe(){
			_mirageController.onFeedback -= OnMirageFeedback;
		}
		//-----------------------------------------
	}
	//===============================================
	/// <summary>
	/// Класс помощник, чтоб можно было
	/// сериализовать мираж для G Unity Inspector.
	/// </summary>
	public class GiantMirageReactionAspect : BaseMirageReactionAspect<GiantMirageController> {
		//--------Fields:---------
		[Header("On Feedback")]
		[SerializeField]
		private float _onFeedbackDelay;
		[SerializeField]
		private DialogueContainer _onFeedbackDialogues;
		//--------API methods:---------
		public override void Init(ReactionController controller, ReactionAspectHolder holder){
			base.Init(controller, holder);
			Subscribe();
		}
		public override void Clear(){
			base.Clear();
			Unsubscribe();
		}
		//--------Callbacks:---------
		private void OnMirageFeedback(){
			this.Invoke(() => {
				PlayRandomDialogue(_onFeedbackDialogues);
			}, _onFeedbackDelay);
		}
		//--------Subscribe routines:---------
		private void Subscribe(){
			// Added alongside the base run and end subscriptions, and removed in Clear after the
			// base removes those.
			_mirageController.onFeedback += OnMirageFeedback;
		}
		private void Unsubscribe(){
			_mirageController.onFeedback -= OnMirageFeedback;
		}
		//-----------------------------------------
	}
	//===============================================
	/// <summary>
	/// Класс помощник, чтоб можно было
	/// сериализовать мираж для G Unity Inspector.
	/// </summary>
	public class MountainMirageReactionAspect : BaseMirageReactionAspect<MountainMirageController> {
		//--------Fields:---------
		[Header("On Feedback")]
		[SerializeField]
		private float _onFeedbackDelay;
		[SerializeField]
		private DialogueContainer _onFeedbackDialogues;
		//--------API methods:---------
		public override void Init(ReactionController controller, ReactionAspectHolder holder){
			base.Init(controller, holder);
			Subscribe();
		}
		public override void Clear(){
			base.Clear();
			Unsubscribe();
		}
		//--------Callbacks:---------
		private void OnMirageFeedback(){
			this.Invoke(() => {
				PlayRandomDialogue(_onFeedbackDialogues);
			}, _onFeedbackDelay);
		}
		//--------Subscribe routines:---------
		private void Subscribe(){
			_mirageController.onFeedback += OnMirageFeedback;
		}
		private void Unsubscribe(){
			_mirageController.onFeedback -= OnMirageFeedback;
		}
		//-----------------------------------------
	}
	//===============================================
	/// <summary>
	/// Класс помощник, чтоб можно было
	/// сериализовать мираж для G Unity Inspector.
	/// </summary>
	public class WhaleMirageReactionAspect : BaseMirageReactionAspect<WhaleMirageController> {
		//--------Fields:---------
		[Header("Specific")]
		[SerializeField]
		private FloatRange _lookLeftDurationRange = new FloatRange(6, 8);
		[SerializeField]
		private FloatRange _lookAheadDurationRange = new FloatRange(0.5f, 1);

		private ChuPoseController _chuPoseController;
		private bool _isComplete;
		//--------API methods:---------
		public override void Init(ReactionController controller, ReactionAspectHolder holder){
			base.Init(controller, holder);
			// Must precede Subscribe so an appear event always finds _chuPoseController set.
			InitPoseControllers();
			Subscribe();
		}
		public override void Clear(){
			base.Clear();
			Unsubscribe();
		}
		protected override void OnMirageEnd(){
			// Replaces the base end phrase; the pose loop sees the flag only at its next check.
			_isComplete = true;
		}
		private void OnMirageAppear(){
			// запуск корутины со взглядом в право и в лево
			StartCoroutine(ChangePose());
		}
		private System.Collections.IEnumerator ChangePose(){
			// Reset here so a new appearance runs a fresh loop after an earlier end.
			_isComplete = false;
			StartPose();
			// Trace: if the end arrives during a left look of 7 seconds, the loop still cancels,
			// waits ahead, looks left, waits a frame, then exits and cancels once more.
			while(!_isComplete){
				yield return new WaitForSeconds(_lookLeftDurationRange.Random());
				CancelPose();
				yield return new WaitForSeconds(_lookAheadDurationRange.Random());
				StartPose();
				yield return null;
			}
			// Returns Chu to the neutral pose after the loop ends.
			CancelPose();
		}
		private void StartPose(){
			// смотрим влево
			_chuPoseController.TurnLeft(true);
		}
		private void CancelPose(){
			// возвращаем в исходное положение
			_chuPoseController.CancelPose(false);
		}
		private void InitPoseControllers(){
			var vehicle = _controller.dependency.vehicle;
			// Only Chu's pose controller is needed; it comes from the vehicle in the controller's
			// dependency.
			_chuPoseController = vehicle.chuDriver.poseController;
		}
		//--------Subscribe routines:---------
		private void Subscribe(){
			_mirageController.onAppear += OnMirageAppear;
		}
		private void Unsubscribe(){
			_mirageController.onAppear -= OnMirageAppear;
		}
		//-----------------------------------------
	}
}
