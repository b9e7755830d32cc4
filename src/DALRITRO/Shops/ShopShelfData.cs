/*
 * Holds the references that one shop shelf prefab exposes: objects to toggle, text, localization,
 * backlight buttons, punchers, button sprites and sounds. ShopShelfBase and its subclasses fetch
 * it with GetComponent and drive these references; it has no behaviour of its own.
 */
using Localization;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace DALRITRO.Shops
{
	public class ShopShelfData : MonoBehaviour
	{
		// Game objects
		public GameObject amountObject;
		public GameObject costObject;
		public GameObject newCornerObject;
		public GameObject lockedShelfObject;

		/// <summary>
		/// Gear and look shelves activate buyButtonRoot and hide splitButtonsRoot, so they do not
		/// use the split buy/refund parts below.
		/// </summary>
		public GameObject buyButtonRoot;
		public GameObject splitButtonsRoot;

		public GameObject buySplitShadow;
		public GameObject refundSplitShadow;
		public GameObject fullShadow;

		// Transforms
		public Transform itemParent;

		// Text
		public Text costText;
		public Text amountText;

		// Translation
		public Localizable nameLocalizable;

		// Helpers
		public UIButtonStateHelper buySplitStateHelper;
		public UIButtonStateHelper refundSplitStateHelper;

		// Backlights
		public ShopShelfUIBacklightSpriteSwapButton buyBacklight;
		public ShopShelfUIBacklightSpriteSwapButton buySplitBacklight;
		public ShopShelfUIBacklightSpriteSwapButton refundSplitBacklight;
		public ShopShelfUIBacklightSimple lockedBacklight;
		public ShopShelfUIBacklightPress openBacklight;

		// Open
		public ShopShelfOpen open;

		// Punchers
		public Puncher amountPuncher;
		public Puncher costPuncher;

		// Buttons
		public ButtonSpritePresetContainer buttonSprites;

		// Audio
		[Header("Audio")]
		public BaseGameUIAudioClipPreset buySound;
		public BaseGameUIAudioClipPreset cantBuySound;
		public BaseGameUIAudioClipPreset equipSound;
		public BaseGameUIAudioClipPreset refundSound;
		public BaseGameUIAudioClipPreset cantRefundSound;
	}
}
