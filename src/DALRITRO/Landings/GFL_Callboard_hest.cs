/*
 * Shows a chest as open or closed from a session save flag and drives the gum inside it. Awake
 * must call the gum's Init before UpdateState, because Init loads the save data that the gum's
 * Show and Hide check.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
	public class GFL_CallboardСhest : MonoBehaviour
	{
		[Header("View")]
		[SerializeField]
		private Sprite _bodyOpenSprite;
		[SerializeField]
		private Sprite _backlightOpenSprite;
		[SerializeField]
		private Sprite _bodyCloseSprite;
		[SerializeField]
		private Sprite _backlightCloseSprite;
		[SerializeField]
		private SpriteRenderer _bodyRenderer;
		[SerializeField]
		private SpriteRenderer _backlightRenderer;

		[Header("Gum")]
		[SerializeField]
		private GFL_Gum _gum;
		[SerializeField]
		private Transform _gumGroundParent;

		private SlotBiomeData.SessionBiomeData.WF.Landing _save;

		protected void Awake()
		{
			_gum.Init(_gumGroundParent);
			_save = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.sessionBiomeData.wf.landing;
			UpdateState();
		}

		private void UpdateState()
		{
			if(_save.isCallboardChestOpen)
			{
				_bodyRenderer.sprite = _bodyOpenSprite;
				_backlightRenderer.sprite = _backlightOpenSprite;
				_gum.Show();
				return;
			}

			_bodyRenderer.sprite = _bodyCloseSprite;
			_backlightRenderer.sprite = _backlightCloseSprite;
			_gum.Hide();
		}

		public void OnKickEvent()
		{
			// A kick on an open chest first tries to release the gum, and the chest toggles only
			// when Jump refuses because the gum is already out. Starting closed, kicks therefore
			// open the chest, then release the gum, then close, then open again.
			if(_save.isCallboardChestOpen && _gum.Jump())
			{
				return;
			}

			_save.isCallboardChestOpen = !_save.isCallboardChestOpen;
			UpdateState();
		}
	}
}
