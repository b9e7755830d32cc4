using UnityEngine;
using System;
using System.Collections.Generic;
using DALRITRO.Utilities;

namespace Reactions {
	/// <summary>
	/// Общий класс для всплывания фраз о преодолении препятствия.
	/// </summary>
	public abstract class UsualObstacleBasePassReactionAspect : BaseReactionAspect {
		//--------Fields:---------
		[SerializeField]
		protected bool _useRegularOnlyIfInSpecial;
		/// <summary>
		/// When set, regular lines play only for obstacle types that also have an entry in the
		/// special container; other types get no regular line.
		/// </summary>
		[SerializeField]
		[Range(0, 1)]
		protected float _regularVsSpecialRatio = 0.5f;
        [SerializeField]
		protected DialogueContainer _regularDialogues;
		[SerializeField]
		protected UsualObstacleDialogueContainer _obstacleDialogues;
		//--------------------
		protected HashSet<UsualObstacleType> _obstaclesInSpecial =
			new HashSet<UsualObstacleType>();

		//-------Properties:------
		protected abstract UsualObstaclePassState requiredState { get; }
		//--------API Methods:----------

        public override void Init(ReactionController controller, ReactionAspectHolder holder){
			// The special-type set must be filled before subscribing, so the first pass event
			// already sees it.
			base.Init(controller, holder);
			InitObstaclesInSpecialIfRequired();
			Subscribe();
		}
		public override void Clear(){
			base.Clear();
			Unsubscribe();
		}
		//----------Pass Routine:----------

		/// <summary>
		/// Получить случайную обычную фразу.
		/// </summary>
		private BaseDialogue GetRandomRegularDialogue(UsualObstacleType obstacleType){
			// Returns null when the type is filtered out, the container is missing or its array is
			// empty.
			var result = (BaseDialogue)null;
			// если только специальные подписаны и нужно воспроизвести
			// обычную фразу, но сам объект не специальный,
			// то значит, не будет выбрана обычная фраза
			if(_useRegularOnlyIfInSpecial && !_obstaclesInSpecial.Contains(obstacleType)){
				return result;
			}
			// выбираем случайную фразу-------------------
			if(null != _regularDialogues){
				var dialogues = _regularDialogues.array;
				if(0 < dialogues.Length){
					result = dialogues.Random();
				}
			}
			//---------------------------------------
			return result;
		}

		/// <summary>
		/// Получить случайную специальную фразу.
		/// </summary>
		private BaseDialogue GetRandomSpecialDialogue(BaseUsualObstacle obstacle){
			var result = (BaseDialogue)null;
			var currentDialogues = (BaseDialogue[])null;
			// Если массив фраз не пустой
			if(_obstacleDialogues.TryGet(obstacle.type, out currentDialogues)){
				if(currentDialogues.Length > 0){
					// Выбираем случайную фразу
					result = currentDialogues.Random();
				}
			}
			//---------------------------------------
			return result;
		}

		/// <summary>
		/// Получить случайную фразу.
		/// </summary>
		private BaseDialogue GetRandomDialogue(BaseUsualObstacle obstacle){
			// Special is tried first with probability _regularVsSpecialRatio, so 0.3 gives about
			// 30% special and 70% regular before fallback.
			var result = default(BaseDialogue);
			//------Algorithm-------
			// выбираем между обычной и специальной
			bool randomBool = _regularVsSpecialRatio.GetLucky();
			if(randomBool){
				result = GetRandomSpecialDialogue(obstacle);
			}
			else {
				result = GetRandomRegularDialogue(obstacle.type);
			}
			// если выбрали обычную фразу, а она не нашлась, то
			// ищем специальную
			// если выбрали специальную фразу, а она не нашлась, то
			// ищем обычную
			if(!result){
				if(randomBool){
					result = GetRandomRegularDialogue(obstacle.type);
				}
				else {
					result = GetRandomSpecialDialogue(obstacle);
				}
			}
			return result;
		}

		/// <summary>
		/// Воспроизвести случайную фразу о препятствии.
		/// </summary>
		private bool PlayRandomDialogue(BaseUsualObstacle obstacle){
			// Returns false when no line was found or Play refused it.
			var selectedDialogue = GetRandomDialogue(obstacle);
			// если фраза не присутствует, то возвращаем false
			return selectedDialogue ? Play(selectedDialogue) : false;
		}
		//----------------------

		/// <summary>
		/// Инит, собирающий обычные препятствия, имеющие специальные фразы.
		/// </summary>
		private void InitObstaclesInSpecialIfRequired(){
			if(_useRegularOnlyIfInSpecial){
				// Duplicate obstacle entries collapse in the HashSet.
				var dialogues = _obstacleDialogues.dialogues.list;
				for(int i = 0, count = dialogues.Length; i < count; i ++){
					var useOnlyInSpecial = dialogues[i];
					_obstaclesInSpecial.Add(useOnlyInSpecial.obstacle);
				}
			}
		}
		//--------Callbacks:--------

		/// <summary>
		/// Реакция на прохождение препятствия.
		/// </summary>
		private void OnPass(BaseUsualObstacle obstacle){
			// A destroyed obstacle compares false in Unity, so the check also skips those.
			if(obstacle && (obstacle.passState == requiredState)){
				PlayRandomDialogue(obstacle);
			}
		}
		//--------------------------

		//------Subscribe routines:-----
		private void Subscribe(){
			// The event is static, so every instance must unsubscribe in Clear or it keeps
			// receiving passes.
			UsualObstaclePassInformer.onPass += OnPass;
		}
		private void Unsubscribe(){
			UsualObstaclePassInformer.onPass -= OnPass;
		}
		//------------------------------
		//-------------------------------
	}
	//======================================
	/// <summary>
	/// Конкретный класс для активного прохождения препятствия.
	/// </summary>
	public class UsualObstacleSuccessPassReactionAspect : UsualObstacleBasePassReactionAspect {
		//--------Properties:---------
        protected override UsualObstaclePassState requiredState {
			get {
				return UsualObstaclePassState.Success;
			}
		}
	}
	//-------------------------------
	/// <summary>
	/// Конкретный класс для пассивного прохождения препятствия.
	/// </summary>
	public class UsualObstaclePassivePassReactionAspect : UsualObstacleBasePassReactionAspect {
		//--------Properties:---------
		protected override UsualObstaclePassState requiredState {
			get {
				return UsualObstaclePassState.Passive;
			}
		}
	}
}
