/*
 * Prehistory content that hides the book's close button and shows a content close button before
 * opening.
 */
namespace TravelBookInternal
{
	public class TravelBookPrehistory : TravelBookContent
	{
		protected override void OnBeforeOpen()
		{
			_contentManager.DisableCloseBookButton();
			_contentManager.EnableCloseContentButton();
		}
	}
}
