using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions {
	/// <summary>
	/// Класс для всплывания поз Бро в кооперативном режиме.
	/// </summary>
	public class BroPoseReactionAspect : BasePoseReactionAspect<BroPoseReactionAspect.Pose, BroPoseController>  {
		//--------Data classes:---------
		[System.Serializable]
		public class PoseStableEnum : StableEnum<Pose> {
			// неявное преобразование в PoseStableEnum
			public static implicit operator PoseStableEnum(Pose value){
				// Lets a plain Pose be assigned where the serializable wrapper is expected.
				return new PoseStableEnum() { _value = value };
			}
		}

		public enum Pose {
			TurnFront, TurnBack
		}
		//--------Fields:---------
		[SerializeField]
		private BroPoseReactionPreset _preset;
		//---------------------------------
		//--------Properties:----------
		protected override BasePoseReactionPreset<Pose> basePreset { 
			get {
				return _preset;
			}
		}
		//--------API methods:---------

		public override void Init(ReactionController controller, ReactionAspectHolder holder){
			base.Init(controller, holder);
			// Must be set before Subscribe, since a coop change could start poses right away.
			_poseController = _vehicle.broDriver.poseController;
			Subscribe();
		}
		public override void Clear(){
			base.Clear();
			Unsubscribe();
		}
		//--------Callbacks:---------
		protected override void SetPose(BasePoseReactionPreset<Pose>.BasePoseParams poseParams){
			// пробегаем по типам поз
			switch (poseParams.pose) {
			case Pose.TurnFront: {
					_poseController.TurnFront (false);
					break;
				}
			case Pose.TurnBack: {
					_poseController.TurnBack (false);
					break;
				}
			}
		}
		protected override IEnumerator PeriodicCoroutine(){
			// ждем 5 секунд после инита лишь потому что звуковой пак грузится слишком долго, и после этого проигрываются все фразы
			yield return new WaitForSeconds (5f);
			// Runs the base loop inside this coroutine, so Stop ends both.
			yield return base.PeriodicCoroutine ();
		}
		private void OnCoopModeChange (CoopMode mode){
			// если вышли из Co-op
			switch (mode) {
			// Other modes leave the loop as it is.
			case CoopMode.None: {
					Stop();
					break;
				}
			// если перешли в Co-op
			case CoopMode.Coop: {
					Run ();
					break;
				}
			}
		}
		//--------Subscribe routines:---------
		private void Subscribe(){
			CoopManager.I.onModeChanged += OnCoopModeChange;
		}

		private void Unsubscribe(){
			if(!CoopManager.isDestroyed){
				CoopManager.I.onModeChanged -= OnCoopModeChange;
			}
		}
		//-----------------------------------------
	}
}
