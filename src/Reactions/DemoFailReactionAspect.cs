using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions {
	/// <summary>
	/// Заглушка для включения последнего диалога на фейле.
	/// </summary>
	public class DemoFailReactionAspect : BaseFailReactionAspect {
		/// <summary>
		/// Single-player line; played as is on every handled fail outside coop.
		/// </summary>
		[SerializeField]
		private BaseDialogue _singleDialogue;
		[SerializeField]
		private PlayerDialogueContainer _coopDialogues;
		//--------API methods:---------
		public override void Init(ReactionController controller, ReactionAspectHolder holder){
			base.Init(controller, holder);
			// The base Init subscribed, so this aspect is detached and hidden right after setup
			// and never reacts.
			Unsubscribe();
			gameObject.SetActive(false);
		}
		//--------Callbacks:---------
		protected override void PlayRandomDialogue(IVehicleDamager damager, FailType type){
			// Other fail types play nothing.
			if (type == FailType.Crash || type == FailType.Rollback || type == FailType.Stuck || type == FailType.Fallen) {
				var selectedDialogue = GetRandomDialogue ();
				// проигрываем фразу
				if (selectedDialogue) {
					PlayAndWait (selectedDialogue);
				}
			}
		}
		//-----------------------------------
		// выборка фразы для кооперативного режима
		private BaseDialogue GetRandomCoopDialogue(CoopState state){
			var result = (BaseDialogue)null;
			var currentDialogues = (BaseDialogue[])null; // используемый массив фраз
			// собираем фразы с учетом лидера
			switch (state) {
			case CoopState.Primary: {
					currentDialogues = _coopDialogues.chuDialogues.list;
					break;
				}
			case CoopState.Secondary: {
					currentDialogues = _coopDialogues.broDialogues.list;
					break;
				}
			}

			// если хотя бы одна есть фраза
			if (!currentDialogues.IsNullOrEmpty() ) {
				result = currentDialogues.Random ();
			}
			//---------------------------------------
			return result;
		}
		// выборка фразы для обычной игры
		private BaseDialogue GetRandomDialogue(){
			var lastState = UnitySemiSingleton<BaseRaceManager>.I.failController.lastCoopState;
			// The None check is covered by the equality tests that follow.
			if (lastState != CoopState.None && (lastState == CoopState.Primary || lastState == CoopState.Secondary)) {
				return GetRandomCoopDialogue (lastState);
			} else {
				return _singleDialogue;
			}
		}
	}
}
