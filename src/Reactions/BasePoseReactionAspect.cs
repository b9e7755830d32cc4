using UnityEngine;
using DALRITRO.Utilities;
using System.Collections;
using System;

namespace Reactions {
	/// <summary>
	/// Основной контроллер для всплывания поз.
	/// </summary>
	public abstract class BasePoseReactionAspect : BaseReactionAspect {
		public static void SetState(BasePoseReactionAspect[] aspects, bool state){
			// A null entry in the array throws.
			for(int i = 0, count = aspects.Length; i < count; i ++){
				var aspect = aspects[i];
				aspect.enabled = state;
			}
		}
	}
	//======================================
	public abstract class BasePoseReactionAspect<T, C> : BasePoseReactionAspect
		where T : struct, IFormattable, IComparable, IConvertible
		where C : BaseDriverPoseController {
		/// <summary>
		/// Seconds to wait when the preset yields no pose, so the loop does not spin every frame.
		/// </summary>
		public const float kNoPoseDelay = 1;
		//--------Fields---------
		protected BaseVehicleController _vehicle;
		protected Coroutine _coroutine;
		protected C _poseController;
		//--------Properties:----------
		protected abstract BasePoseReactionPreset<T> basePreset { get; }
		//--------API methods:---------
		public override void Init(ReactionController controller, ReactionAspectHolder holder){
			base.Init(controller, holder);
			_vehicle = controller.dependency.vehicle;
		}
		public override void Clear(){
			base.Clear();
			// останавливаем покдад
			Stop();
		}
		//--------Define behaviour:---------
		protected void Run(){
			// Calling Run twice leaves an older coroutine running without a handle to stop it.
			_coroutine = StartCoroutine(PeriodicCoroutine());
		}
		protected void Stop(){
			CoroutineUtility.StopCoroutineSafe(this, ref _coroutine);
		}
		protected abstract void SetPose(BasePoseReactionPreset<T>.BasePoseParams poseParams);

		protected virtual IEnumerator PeriodicCoroutine(){
			float delay = 0;
			var preset = basePreset;
			while (true) {
				// Picks one pose weighted by its probability; null when none is chosen.
				var currentParams = preset.poseParams.GetItemByProbabilities ();
				if (currentParams != null) {
					// The previous afterTime plus this beforeTime form one pause, e.g. 2 + 1 gives
					// a 3 second wait.
					delay += currentParams.beforeTime;
					delay = Mathf.Max (delay, 0f); // чтобы время не стало отрицательным
					yield return new WaitForSeconds (delay);
					// пока мы внутри паузы активны
					// мы можем включить поведение для этих поз
					// когда мы возвращаемся к позам, то
					// эта корутина будет включена с нуля
					// поэтому задержка перед позой
					// не обнуляется
					if (isActive && base.enabled && _controller.enabled
						&& !RandomUtility.GetLucky(_silenceProbability)) // condition for debug
					{
						SetPose (currentParams);
						float duration = Mathf.Max (currentParams.duration, 0f); // чтобы время не стало отрицательным
						yield return new WaitForSeconds (duration);
						// Reset even if another pose was set meanwhile.
						_poseController.CancelPose (false); // вернуться в нормаль
					}
					delay = currentParams.afterTime;
				} else {
					yield return new WaitForSeconds (kNoPoseDelay); // small delay instead of the crash
				}
			}
		}
	}
}
