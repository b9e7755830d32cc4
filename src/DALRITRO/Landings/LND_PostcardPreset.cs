using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// A postcard sold at the mailbox: its price and its two pictures.
	/// </summary>
	[CreateAssetMenu(menuName = "ScriptableObjects/Landings/LND_PostcardPreset")]
	public class LND_PostcardPreset : ScriptableObject
	{
		[SerializeField]
		private int _cost;

		[SerializeField]
		private Sprite _previewSprite;

		[SerializeField]
		private Sprite _fullSizeSprite;

		public int cost
		{
			get { return _cost; }
		}

		public Sprite previewSprite
		{
			get { return _previewSprite; }
		}

		public Sprite fullSizeSprite
		{
			get { return _fullSizeSprite; }
		}
	}
}
