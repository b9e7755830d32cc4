/*
 * Subscribes to the race manager's fail controller and, on each fail, hands the vehicle's last hit
 * damager and the fail type to a subclass that picks a dialogue; a Stuck fail also turns Chu and
 * Bro first. PlayAndWait starts a coroutine that holds _isDone false until the dialogue player's
 * wait ends, and the shared Wait instruction keeps yielding for that time, so callers can pause
 * until the phrase is over. Init must run before any fail, because OnFail uses the vehicle and
 * pose controllers captured there.
 */
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions {
	/// <summary>
	/// Base class for reaction on fail.
	/// </summary>
	public abstract class BaseFailReactionAspect : BaseReactionAspect {
		//--------Classes:---------
		public class Wait : CustomYieldInstruction {
			private BaseFailReactionAspect _owner;
			public Wait(BaseFailReactionAspect owner) { _owner = owner; }
			public override bool keepWaiting {
				// Reads the owner's flag each frame, so the one Wait instance can be yielded again
				// and again; since _isDone starts true, it ends at once when no phrase was
				// started.
				get { return !_owner._isDone; }
			}
		}
		//--------Fields:---------
		private bool _isDone = true;
		private Wait _wait;
		private Coroutine _waitCoroutine;
		private BaseVehicleController _vehicle;
		private ChuPoseController _chuPoseController;
		private BroPoseController _broPoseController;
		//--------Properties:---------
		public Wait wait {
			get {
				return _wait;
			}
		}
		//--------Define Behaviour:---------
		protected BaseFailReactionAspect(){
			_wait = new Wait(this);
			_silenceProbability = 0f;
		}
		//--------API methods:---------
		public override void Init(ReactionController controller, ReactionAspectHolder holder){
			base.Init(controller, holder);
			_vehicle = controller.dependency.vehicle;
			CaptureSpeakers();
			Subscribe ();
		}
		public override void Clear(){
			base.Clear();
			Unsubscribe ();
		}
		protected bool PlayAndWait(BaseDialogue dialogue){
			var result = Play(dialogue);
			if(result){
				// запускаем ожидание окончания фразы
				CoroutineUtility.StopCoroutineSafe(this, ref _waitCoroutine);
				_waitCoroutine = StartCoroutine(WaitCoroutine());
			}
			return result;
		}
		//----------------------------------
		private void CaptureSpeakers(){
			_chuPoseController = _vehicle.chuDriver.poseController;
			_broPoseController = _vehicle.broDriver.poseController;
		}
		private IEnumerator WaitCoroutine(){
			_isDone = false;
			yield return _controller.dialoguePlayer.wait;
			_isDone = true;
		}
		protected abstract void PlayRandomDialogue(IVehicleDamager damager, FailType type);

		//------Callbacks:--------
		private void OnFail (FailType type){
			// Only a Stuck fail changes poses; every fail type still goes on to the subclass's
			// dialogue choice.
			if(type == FailType.Stuck){
				// если водитель завис, то переворачиваем спину Чу и голову Бро
				_chuPoseController.TurnRight (false);
				_broPoseController.TurnBack (false);
			}
			// проигрываем фразу
			var damager = _vehicle.lastHitDamager;
			PlayRandomDialogue (damager, type);
		}
		//------------------

		//--------Subscribe routines:---------
		private void Subscribe(){
			UnitySemiSingleton<BaseRaceManager>.I.failController.onRun += OnFail;
		}
		protected void Unsubscribe(){
			if(!BaseRaceManager.isDestroyed){
				UnitySemiSingleton<BaseRaceManager>.I.failController.onRun -= OnFail;
			}
		}
		//------------------------------------
	}
}
