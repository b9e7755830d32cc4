/*
 * Swaps an avatar image between a normal and a pressed sprite by listening to a button-state
 * helper's change event. Init must be called with the helper before the avatar reacts: it
 * subscribes and activates the object, and destruction unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
	public class LND_LetterFriendAvatar : MonoBehaviour
	{
		[SerializeField]
		private Image					_avatarImage;
		[SerializeField]
		private Sprite					_normalSprite;
		[SerializeField]
		private Sprite					_pressedSprite;


		private UIButtonStateHelper		_helper;


		private void OnDestroy()
		{
			Unsubscribe();
		}


		public void Init(UIButtonStateHelper helper)
		{
			_helper = helper;
			Subscribe();

			gameObject.SetActive(true);
		}


		private void OnButtonStateChanged(UIButtonStateHelper.State state)
		{
			switch (state)
			{
				case UIButtonStateHelper.State.Pressed:
					_avatarImage.sprite = _pressedSprite;
					break;

				// Every state other than Pressed falls back to the normal sprite.
				default:
					_avatarImage.sprite = _normalSprite;
					break;
			}
		}


		private void Subscribe()
		{
			_helper.onStateChanged += OnButtonStateChanged;
		}


		private void Unsubscribe()
		{
			// The null check covers an avatar destroyed before Init ever ran.
			if (null != _helper)
				_helper.onStateChanged -= OnButtonStateChanged;
		}
	}
}
