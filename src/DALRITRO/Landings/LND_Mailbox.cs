using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// The mailbox window: keeps exactly one of its tabs open while shown. Opening and closing the
	/// window is reported through the static onStateChanged.
	/// </summary>
	public class LND_Mailbox : MonoBehaviour
	{
		[SerializeField]
		private LND_MailboxManager _manager;

		[SerializeField]
		private CanvasGroup _canvasGroup;

		[SerializeField]
		private LND_MailboxTabBase[] _tabs = new LND_MailboxTabBase[0];

		[SerializeField]
		private GameUIAudioClipPreset _tabAudio;

		private LND_MailboxTabBase _openedTab;
		private bool _isInited;

		/// <summary>
		/// True when the window opens, false when it closes.
		/// </summary>
		public static event Action<bool> onStateChanged;

		public LND_MailboxManager manager
		{
			get { return _manager; }
		}

		/// <summary>
		/// Tabs are initialised on the first open, once the manager has its data; the window always
		/// opens on the main tab.
		/// </summary>
		public void Open()
		{
			if (!_isInited)
			{
				_isInited = true;
				for (int i = 0; i < _tabs.Length; i++)
				{
					_tabs[i].Init(this);
				}
			}

			for (int i = 0; i < _tabs.Length; i++)
			{
				_tabs[i].OnMailboxOpen();
			}

			_canvasGroup.Show();
			OpenTab(MailboxTabName.Main, false);
			onStateChanged?.Invoke(true);
		}

		public void Close()
		{
			if (null != _openedTab)
			{
				_openedTab.Close();
				_openedTab = null;
			}

			_canvasGroup.Hide();
			onStateChanged?.Invoke(false);
		}

		/// <summary>
		/// Re-opening the tab already open does nothing. playSound is false when the caller plays
		/// its own sound.
		/// </summary>
		public void OpenTab(MailboxTabName tabName, bool playSound = true)
		{
			LND_MailboxTabBase tab = GetTab(tabName);
			if (null == tab || tab == _openedTab)
			{
				return;
			}

			if (null != _openedTab)
			{
				_openedTab.Close();
			}

			_openedTab = tab;
			tab.Open();

			if (playSound)
			{
				_tabAudio.Play();
			}
		}

		private LND_MailboxTabBase GetTab(MailboxTabName tabName)
		{
			for (int i = 0; i < _tabs.Length; i++)
			{
				if (_tabs[i].tabName == tabName)
				{
					return _tabs[i];
				}
			}

			return null;
		}

		private void OnDestroy()
		{
			for (int i = 0; i < _tabs.Length; i++)
			{
				_tabs[i].OnDestroyManual();
			}
		}
	}
}
