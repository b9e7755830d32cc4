using System;
using UnityEngine;
using UnityEngine.Events;
using DALRITRO.Utilities;

namespace MasterMenuInternal
{
	/// <summary>
	/// A confirmation window over the active table. Open binds one action to each button, in the
	/// order the buttons are listed (confirm first, then cancel); Close hides the window.
	/// </summary>
	public class MasterMenuPopup : MasterMenuBaseScreen
	{
		public enum Name
		{
			SlotClearing,
			SlotClearingForbidden,
			LeaveRace,
			LeaveChallenge,
			AbandonSession,
		}

		[SerializeField] Name _name;
		[SerializeField] UIBacklightButton[] _buttons = new UIBacklightButton[0];

		CanvasGroup _canvasGroup;

		/// <summary>
		/// Hides the object's name: the popup controller keys popups by this.
		/// </summary>
		public new Name name { get { return _name; } }

		public override void Init(MasterMenuController owner)
		{
			base.Init(owner);
			_canvasGroup = GetComponent<CanvasGroup>();
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Each call replaces the listeners of the previous opening.
		/// </summary>
		public void Open(Action[] buttonActions)
		{
			int count = Mathf.Min(_buttons.Length, buttonActions.Length);
			for (int i = 0; i < count; i++)
			{
				_buttons[i].button.SetExclusiveListener(new UnityAction(buttonActions[i]));
			}

			gameObject.SetActive(true);
			if (null != _inputZone)
			{
				_inputZone.OpenSelf();
			}
		}

		public void Close()
		{
			LockInteraction();
			gameObject.SetActive(false);
		}

		public void LockInteraction()
		{
			_canvasGroup.interactable = false;
			_canvasGroup.blocksRaycasts = false;
			if (null != _inputZone)
			{
				_inputZone.Lock();
			}
		}

		public void UnlockInteraction()
		{
			_canvasGroup.interactable = true;
			_canvasGroup.blocksRaycasts = true;
			if (null != _inputZone)
			{
				_inputZone.Unlock();
			}
		}
	}
}
