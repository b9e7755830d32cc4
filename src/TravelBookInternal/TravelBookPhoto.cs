/*
 * Photo content whose image texture comes from the book manager. While open, it swaps the book's
 * close button for the content's own back and front close buttons.
 */
using TravelBook;

using UnityEngine;
using UnityEngine.UI;

namespace TravelBookInternal
{
	public class TravelBookPhoto : TravelBookContent
	{
		//serialized field =================================================
		[SerializeField] private RawImage _image;
		[SerializeField] private Transform _closeButtonPoint;

		//field ============================================================
		private RawImage _copyImage;

		/// <summary>
		/// The texture is refreshed for unlocked and posted views; the locked view keeps whatever
		/// texture was there.
		/// </summary>
		protected override void SetUnlockedState()
		{
			base.SetUnlockedState();

			UpdateTexture();
		}

		protected override void SetPostedState()
		{
			base.SetPostedState();

			UpdateTexture();
		}

		private void UpdateTexture()
		{
			// The same texture goes to both images, so the open copy shows what the page shows.
			var texture = _bookManager.GetTexture(_name.value);

			_image.texture = texture;
			_copyImage.texture = texture;
		}

		protected override void CreateCopy()
		{
			base.CreateCopy();
			// Expects a RawImage on the copy's root object, since the copy is a clone of _self.
			_copyImage = _copy.GetComponent<RawImage>();
		}

		protected override void OnBeforeOpen()
		{
			_contentManager.DisableCloseBookButton();
			_contentManager.EnableCloseContentBackButton();
		}

		protected override void OnAfterOpen()
		{
			// The front close button is placed only after the open animation ends, at the copy's
			// final pose.
			_contentManager.EnableCloseContentFrontButton(_closeButtonPoint.position);
		}
	}
}
