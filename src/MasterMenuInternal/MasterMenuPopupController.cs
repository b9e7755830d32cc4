/*
 * Indexes the popups found under the pool by name and tracks at most one active popup. Open closes
 * the current popup without restoring table content, hides the active table's content, then
 * unlocks and opens the new popup. Close restores that content. Unknown names return null from the
 * indexer and are ignored by Open.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace MasterMenuInternal
{
	public class MasterMenuPopupController : MonoBehaviour
	{
		Dictionary<MasterMenuPopup.Name, MasterMenuPopup> _popups = new Dictionary<MasterMenuPopup.Name, MasterMenuPopup>(8);
		[SerializeField] RectTransform _popupPool = null;

		MasterMenuController _owner = null;
		MasterMenuTableSlider _tableSlider = null;
		MasterMenuPopup _activePopup = null;

		/// <summary>
		/// True only while a popup is active.
		/// </summary>
		public bool state { get { return null != _activePopup; } }

		public MasterMenuPopup this[MasterMenuPopup.Name name]
		{
			get
			{
				MasterMenuPopup popup;
				_popups.TryGetValue(name, out popup);
				return popup;
			}
		}

		public void Init(MasterMenuController owner)
		{
			_owner = owner;
			_tableSlider = owner.tableSlider;
			CapturePopups();
		}

		public void Open(MasterMenuPopup.Name name, Action[] buttonActions)
		{
			MasterMenuPopup popup = this[name];

			if (null != popup)
			{
				Close(true);
				_tableSlider.activeTable.HideContent();
				_activePopup = popup;
				_activePopup.UnlockInteraction();
				_activePopup.Open(buttonActions);
			}
		}

		/// <summary>
		/// Pass toOpen true when another popup follows at once, so the table content is not shown
		/// in between. Does nothing when no popup is active.
		/// </summary>
		public void Close(bool toOpen = false)
		{
			if (null != _activePopup)
			{
				_activePopup.Close();
				_activePopup = null;
				if (!toOpen)
				{
					_tableSlider.activeTable.ShowContent();
				}
			}
		}

		public void LockInteraction()
		{
			if (null != _activePopup)
			{
				_activePopup.LockInteraction();
			}
		}

		/// <summary>
		/// Popup names must be unique among the pool's children, or Add throws.
		/// </summary>
		void CapturePopups()
		{
			foreach (MasterMenuPopup popup in _popupPool.GetComponentsInChildren<MasterMenuPopup>(true))
			{
				_popups.Add(popup.name, popup);
				popup.Init(_owner);
			}
		}
	}
}
