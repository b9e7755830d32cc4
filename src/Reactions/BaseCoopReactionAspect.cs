using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions {
	/// <summary>
	/// Общий класс для объявлений флагмана при кооперации.
	/// Host: declare ourselves when start the game;
	/// Client: declare host when client join for host begin;
	/// </summary>
	public abstract class BaseCoopReactionAspect : BaseReactionAspect {
		//--------Fields---------
		[SerializeField]
		private DialogueContainer _dialogues;
		/// <summary>
		/// Cached once at Init so the callback avoids the virtual property each time.
		/// </summary>
		private BroState _requiredState;
		//-----------------------------
		//-----Properties:---------
		protected abstract BroState requiredState { get; }
		//--------Monobehaviour lifecycle:----------

		public override void Init(ReactionController controller, ReactionAspectHolder holder){
			base.Init(controller, holder);
			Subscribe();
			_requiredState = requiredState;
		}
		public override void Clear(){
			base.Clear();
			Unsubscribe();
		}
		//--------Play random dialogue:---------

		private void PlayRandomDialogue(){
			// Unity's bool check also rejects a destroyed container, which a plain null check
			// would not.
			if(_dialogues){ // удаленный объект не имеет реальной ссылки
				var selectedDialogue = default(BaseDialogue);
				var currentDialogues = _dialogues.array;
				if(0 < currentDialogues.Length){
					selectedDialogue = currentDialogues.Random();
				}
				// проигрываем фразу
				if(selectedDialogue){
					Play(selectedDialogue);
				}
			}
		}
		//--------Callbacks:---------

		/// <summary>
		/// Если активация напарника, то проигрываем фразу.
		/// </summary>
		private void OnBroStateChanged(BroState state){
			// Only the one state chosen by the subclass plays a line; all other transitions are
			// ignored.
			if(state == _requiredState){
				PlayRandomDialogue();
			}
		}
		//--------Subscribe routines:---------

		private void Subscribe(){
			BroManager.I.onStateChanged += OnBroStateChanged;
		}

		private void Unsubscribe(){
			if(!BroManager.isDestroyed){
				BroManager.I.onStateChanged -= OnBroStateChanged;
			}
		}
		//-----------------------------------------
	}
	//=======================================================
	/// <summary>
	/// Конкретный класс для объявления флагмана при старте игры.
	/// </summary>
	public class StartCoopReactionAspect : BaseCoopReactionAspect {

		protected override BroState requiredState {
			get {
				return BroState.Active;
			}
		}
	}
	//-------------------------------------------------------
	/// <summary>
	/// Конкретный класс, который объявляет флагмана, когда друг выходит из игры.
	/// </summary>
	public class StopCoopReactionAspect : BaseCoopReactionAspect {

		protected override BroState requiredState {
			get {
				return BroState.Inactive;
			}
		}
	}
}
