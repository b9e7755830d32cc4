using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions {
	/// <summary>
	/// Общий класс для всплывания диалогов Чу о неудаче на трассе.
	/// </summary>
	public class FailReactionAspect : BaseFailReactionAspect {
		//--------Data classes:---------
		[System.Serializable]
		private class StateData {
			/// <summary>
			/// Probability of trying a damager-specific line first in single play.
			/// </summary>
			[SerializeField]
			[Range(0, 1)]
			private float _regularVsSpecialRatio = 0.5f;
			/// <summary>
			/// Same choice, but against the coop lines.
			/// </summary>
			[SerializeField]
			[Range(0, 1)]
			private float _coopVsSpecialRatio = 0.25f;
			[SerializeField]
			private DialogueContainer _regularDialogues;
			[SerializeField]
			private PlayerDialogueContainer _coopDialogues;
			[SerializeField]
			private DamagerDialogueContainer _specialDialogues;

			public float regularVsSpecialRatio {
				get { return _regularVsSpecialRatio; }
			}
			public float coopVsSpecialRatio {
				get { return _coopVsSpecialRatio; }
			}
			public DialogueContainer regularDialogues {
				get { return _regularDialogues; }
			}
			public PlayerDialogueContainer coopDialogues {
				get { return _coopDialogues; }
			}
			public DamagerDialogueContainer specialDialogues {
				get { return _specialDialogues; }
			}
		}
		//---------------------------------
		//--------Fields:---------
		[SerializeField]
		private StateData _crash;
		[SerializeField]
		private StateData _stuck;
		[SerializeField]
		private StateData _rollback;
		[SerializeField]
		private StateData _fallen;
		//--------API methods:---------
		protected override void PlayRandomDialogue(IVehicleDamager damager, FailType type){
			// Fail types not listed play nothing.
			switch (type) {
			case FailType.Crash: {
					PlayRandomDialogue (damager, _crash);
					break;
				}
			case FailType.Rollback: {
					PlayRandomDialogue (damager, _rollback);
					break;
				}
			case FailType.Stuck: {
					PlayRandomDialogue (damager, _stuck);
					break;
				}
			case FailType.Fallen: {
					PlayRandomDialogue (damager, _fallen);
					break;
				}
			}
		}
		//----------------------------------
		// выбор обычной фразы
		private BaseDialogue GetRandomRegularDialogue(StateData data){
			var result = (BaseDialogue)null;
			// Plain null check: a destroyed container passes it and is then read.
			var container = data.regularDialogues; // удаленный объект не имеет реальной ссылки
			// выбираем случайную фразу, если где-то есть голосавая фраза
			if(null != container){
				var dialogues = container.array;
				if(0 < dialogues.Length){
					result = dialogues.Random();
				}
			}
			//---------------------------------------
			return result;
		}
		// выбор кооперативной фразы
		private BaseDialogue GetRandomCoopDialogue (StateData data, CoopState state){
			var result = (BaseDialogue)null;
			var container = data.coopDialogues;
			// выбираем случайную фразу, если где-то есть голосавая фраза
			if (null != container) {
				var currentDialogues = (BaseDialogue[])null; // используемый массив фраз
				// собираем фразы с учетом лидера
				switch (state) {
				case CoopState.Primary: {
						currentDialogues = container.chuDialogues.list;
						break;
					}
				case CoopState.Secondary: {
						currentDialogues = container.broDialogues.list;
						break;
					}
				}

				// если хотя бы одна есть фраза
				if (!currentDialogues.IsNullOrEmpty()) {
					result = currentDialogues.Random ();
				}
			}
			//---------------------------------------
			return result;
		}
		// выбор специальной фразы
		private BaseDialogue GetRandomSpecialDialogue(IVehicleDamager damager, StateData data){
			var result = (BaseDialogue)null;
			var currentDialogues = (BaseDialogue[])null; // используемый массив фраз
			var container = data.specialDialogues;
			// если массив фраз не пустой
			if(container && container.TryGet(damager.damagerType, out currentDialogues) 
				&& !currentDialogues.IsNullOrEmpty()){
				// выбираем фразу
				result = currentDialogues.Random();
			}
			//---------------------------------------
			return result;
		}
		// выбор фразы с учетом кооперативной игры
		private BaseDialogue GetRandomDialogue (IVehicleDamager damager, StateData data){
			var coopState = UnitySemiSingleton<BaseRaceManager>.I.failController.lastCoopState;
			// Coop lines need both a recorded coop role and an active partner; otherwise single
			// lines are used.
			bool isCoopMode = coopState != CoopState.None && BroManager.I.state == BroState.Active;

			// если мы в коопрежиме и напарник в игре
			if (isCoopMode) {
				return GetRandomCoopDialogue (damager, data, coopState);
			} else { // если это обычный режим без напарника
				return GetRandomSingleDialogue (damager, data);
			}
		}
		private BaseDialogue GetRandomSingleDialogue(IVehicleDamager damager, StateData data){
			var result = (BaseDialogue)null;
			//------Algorithm-------
			bool randomBool = damager != null && data.regularVsSpecialRatio.GetLucky(); // выбираем между обычной и специальной
			if(randomBool){
				result = GetRandomSpecialDialogue(damager, data);
			}
			else {
				result = GetRandomRegularDialogue(data);
			}
			// если выбрали обычную фразу, а она не нашлась, то
			// ищем специальную
			// если выбрали специальную фразу, а она не нашлась, то
			// ищем обычную
			if(!result && damager != null){
				if(randomBool){
					result = GetRandomRegularDialogue(data);
				}
				else {
					result = GetRandomSpecialDialogue(damager, data);
				}
			}
			return result;
		}
		private BaseDialogue GetRandomCoopDialogue (IVehicleDamager damager, StateData data, CoopState coopState){
			var result = (BaseDialogue)null;
			//------Algorithm-------
			bool randomBool = damager != null && data.coopVsSpecialRatio.GetLucky(); // выбираем между обычной и специальной
			if(randomBool){
				result = GetRandomSpecialDialogue(damager, data);
			}
			else {
				result = GetRandomCoopDialogue(data, coopState);
			}
			// если выбрали обычную фразу, а она не нашлась, то
			// ищем специальную
			// если выбрали специальную фразу, а она не нашлась, то
			// ищем обычную
			if(!result && damager != null){
				if(randomBool){
					result = GetRandomCoopDialogue(data, coopState);
				}
				else {
					result = GetRandomSpecialDialogue(damager, data);
				}
			}
			return result;
		}
		private void PlayRandomDialogue(IVehicleDamager damager, StateData data){
			// An unassigned StateData for this fail type means no line.
			if (data == null) {
				// if fail type is not supported, do not play any specific dialogue, because there is no data
				return;
			}

			var selectedDialogue = GetRandomDialogue (damager, data);
			// проигрываем фразу
			if(selectedDialogue){
				PlayAndWait(selectedDialogue);
			}
		}
	}
}
