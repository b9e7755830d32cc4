/*
 * Base for menu tables that slide in and out. It defines each table's name, corner-button flags,
 * slide direction and slider, and handles visibility and input locking. Init caches the Canvas and
 * CanvasGroup, records the starting anchored position and hides the table. JumpToPosition then
 * shows it, and ResetPosition hides it again. PreSlideIn and PreSlideOut lock interaction and
 * PostSlideIn unlocks it, so input stays off while a table moves; subclasses override these hooks
 * and call the base first. TableHelper holds the shared slide duration and reverses directions.
 */
using DG.Tweening;
using UnityEngine;
using DALRITRO.Utilities;

namespace MasterMenuInternal {
		public static class TableHelper {
			public const float kSlideDuration = 0.5f;

			/// <summary>
			/// Only LeftToRight is tested, so both RightToLeft and Instant map to LeftToRight.
			/// </summary>
			public static MasterMenuTable.SlideDirection ReverseSlideDirection(MasterMenuTable.SlideDirection direction) {
				if (direction == MasterMenuTable.SlideDirection.LeftToRight) {
					return MasterMenuTable.SlideDirection.RightToLeft;
				}
				return MasterMenuTable.SlideDirection.LeftToRight;
			}
		}

	public abstract class MasterMenuTable : MasterMenuBaseScreen {
			public enum Name {
				ExitConfirmation,
				JourneySelection,
				CharacterConfirmation,
				OptionsGameplay,
        OptionsSettings,
        OptionsCustomEffects,
        OptionsProgress,
        OptionsCredits,
        OptionsControls,
				Ingame,
				DebugLoadScene,
				DebugGameplay,
				DebugAppearance,
				DebugGraphy,
			DebugReset,


			/// <summary>
			/// COUNT's value is the number of table names declared before it (15).
			/// </summary>
			COUNT,
			NONE
		}

		public abstract Name name {get;}
			public virtual bool showTopArrows {get {return false;}}
			public virtual bool showBackButton {get {return true;}}
			public virtual bool showOptionsButton {get {return true;}}

		public virtual SlideDirection slideDirection {get {return SlideDirection.RightToLeft;}}
			public abstract MasterMenuTableRawSlider tableSlider {get;}

		[SerializeField] protected RectTransform _content;

		Canvas _canvas;
		CanvasGroup _canvasGroup;
		Vector2 _initialPosition;

			public enum SlideDirection
		{
			RightToLeft,
			LeftToRight,
		Instant,
		}

			 /// <summary>
			 /// Relies on declaration order: the range OptionsProgress through OptionsControls
			 /// covers Progress, Credits and Controls, and OptionsSettings is checked separately.
			 /// OptionsGameplay and OptionsCustomEffects therefore return false, and reordering the
			 /// enum changes the result.
			 /// </summary>
			 public static bool IsOptionsTable(Name name) {
				 return Name.OptionsSettings == name || (Name.OptionsProgress <= name && name <= Name.OptionsControls);
			 }

    #region Unity Callbacks
		protected virtual void Start() {
		}
    #endregion


    #region Initialization
		/// <summary>
		/// Must run before ResetPosition or JumpToPosition, which use the cached canvas and initial
		/// position; because ResetPosition disables the canvas, every table starts hidden.
		/// </summary>
		public override void Init(MasterMenuController owner) {
			base.Init(owner);
			_canvas       = this.GetComponent<Canvas      >();
			_canvasGroup  = this.GetComponent<CanvasGroup >();
			_initialPosition = rectTransform.anchoredPosition;
			ResetPosition();
		}
		#endregion


		#region Positioning
		public void ResetPosition() {
			// Hide from sight
			_canvas.enabled = false;

			rectTransform.anchoredPosition = _initialPosition;
		}

		/// <summary>
		/// Counterpart of ResetPosition; the recorded initial position is left untouched, so a
		/// later ResetPosition still returns the table there.
		/// </summary>
		public void JumpToPosition(Vector2 position) {
			_canvas.enabled = true;

			rectTransform.anchoredPosition = position;
		}
		#endregion


		#region Callbacks
		public virtual bool InformSlideIntent(Name next, bool isBack) {
			return true;
		}

		/// <summary>
		/// Opens the input zone when one exists, then locks interaction; PostSlideIn unlocks it
		/// once the slide ends.
		/// </summary>
		public virtual void PreSlideIn(Name prev, bool isBack) {
			if (null != _inputZone) {
				_inputZone.OpenSelf();
			}

			LockInteraction();
		}

		public virtual void PostSlideIn(bool isBack) {
			UnlockInteraction();
		}

		public virtual void PreSlideOut() {
			LockInteraction();
		}

		public virtual void PostSlideOut(bool isBack) { }
		
		public virtual void PreShow() {}
		public virtual void PostHide() {}

		/// <summary>
		/// Reactivates the content, reopens the input zone and asks the owner's table slider to
		/// refresh its static controls.
		/// </summary>
		public void ShowContent() {
			_content.gameObject.SetActive(true);
			_inputZone.OpenSelf();
			_owner.tableSlider.UpdateStaticControls();
		}

		public void HideContent() {
			_content.gameObject.SetActive(false);
		}

		#endregion


		#region Interaction
		/// <summary>
		/// Turns off both interactability and raycast blocking on the CanvasGroup, then locks the
		/// corner buttons and, if present, the input zone.
		/// </summary>
		protected void LockInteraction() {
			_canvasGroup.interactable   = false;
			_canvasGroup.blocksRaycasts = false;
			_owner.cornerButtonsController.Lock();
			if (null != _inputZone) {
				_inputZone.Lock();
			}
			}

			/// <summary>
			/// Like LockInteraction, this checks the input zone for null.
			/// </summary>
			protected void UnlockInteraction() {
				// Reverses LockInteraction in the opposite order, unlocking the corner buttons
				// last and passing this table to them.
				_canvasGroup.interactable   = true;
				_canvasGroup.blocksRaycasts = true;
				if (null != _inputZone) {
					_inputZone. Unlock();
				}
				_owner.cornerButtonsController.Unlock(this);
			}
			#endregion
		}
	}
