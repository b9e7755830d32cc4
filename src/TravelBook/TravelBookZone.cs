/*
 * Routes player input to a travel book while this zone is active. Init must run first: it takes
 * the worker from the controller, registers every page content backlight with the base zone and
 * subscribes to the static content open and close events. Those events set _isContentOpen. That
 * flag decides whether back, left and right go to the content manager or to the book, and whether
 * up and down do anything. Outside content, directional presses move the highlight along each
 * backlight's route, flip pages through the arrow backlights, or jump from the close-book button
 * onto the open pages.
 */
using UnityEngine;
using TravelBookInternal;

namespace TravelBook
{

	public class TravelBookZone : InputZone
	{
		#pragma warning disable 649, 169
		[SerializeField] private TravelBookController _travelBook;
		[SerializeField] private TravelBookContentManager _contentManager;
		[SerializeField] private BaseBacklight _leftArrowBacklight;
		[SerializeField] private BaseBacklight _rightArrowBacklight;
		[SerializeField] private BaseBacklight _closeBookBackBacklight;
		[SerializeField] private BaseBacklight _closeBookFrontBacklight;
		[SerializeField] private BaseBacklight _closeContentBackBacklight;
		[SerializeField] private BaseBacklight _closeContentFrontBacklight;
		#pragma warning restore 649, 169

		/// <summary>
		/// Set true by the static content open event, and false by the close event or when the zone
		/// opens. While true, up and down are ignored and left and right page through content.
		/// </summary>
		private bool _isContentOpen;
		private TravelBookWorker _worker;

		public override ZoneName zoneName { get { return ZoneName.TravelBook; } }
		
		/// <summary>
		/// The content events are static, so they would keep calling this destroyed zone unless the
		/// handlers are removed here. Removing handlers that were never added does nothing.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			Unsubscribe();
		}
		
		public override void Init(InputZoneManager owner)
		{
			base.Init(owner);
			_worker = _travelBook.worker;
			AddPageBacklights();
			Subscribe();
		}

		/// <summary>
		/// Every content backlight on every page is registered with the base zone and locked
		/// straight after.
		/// </summary>
		private void AddPageBacklights()
		{
			var pages = _worker.pages;

			for (int i = 0, length = pages.Length; i < length; i++)
			{
				var page = pages[i].contents;

				for (int j = 0, count = page.Length; j < count; j++)
				{
					var content = page[j];
					var backlight = content.backlight;

					AddBacklight(backlight);

					backlight.Lock();
				}
			}
		}

		public override void OnOpen()
		{
			_isContentOpen = false;
		}

		/// <summary>
		/// Only one action runs per frame, in the order the checks appear. Input handled by the
		/// current backlight comes first, then back, the four directions and finally the page-turn
		/// buttons.
		/// </summary>
		public override void UpdateInput()
		{
			if (CheckCurrentBacklightInput())
			{
				return;
			}

			if (inputPlayer.back)
			{
				Input_Close();
				return;
			}
			
			if (inputPlayer.up)
			{
				Input_Up();
				return;
			}
			
			if (inputPlayer.down)
			{
				Input_Down();
				return;
			}
			
			if (inputPlayer.left)
			{
				Input_Left();
				return;
			}
			
			if (inputPlayer.right)
			{
				Input_Right();
				return;
			}

			if (inputPlayer.GetButtonDown(InputAction.TurnLeftPage))
			{
				Input_TurnLeftPage();
				return;
			}
			
			if (inputPlayer.GetButtonDown(InputAction.TurnRightPage))
			{
				Input_TurnRightPage();
				return;
			}
		}

		/// <summary>
		/// Back closes the open content if there is one; otherwise it closes the whole book.
		/// </summary>
		private void Input_Close()
		{
			if (_isContentOpen)
			{
				_contentManager.OnCloseButtonPress();
			}
			else
			{
				_travelBook.OnCloseButtonPress();
			}
		}

		/// <summary>
		/// Returns as soon as a backlight is shown. An inactive current backlight is shown again
		/// without moving; otherwise the one routed above is tried. Only when both fail and a
		/// close-book backlight is lit does focus jump onto the open pages.
		/// </summary>
		private void Input_Up()
		{
			if (_isContentOpen)
			{
				return;
			}

			var current = currentBacklight;

			if (null != current)
			{
				if (ShowBacklightIfNotActive(current, true))
				{
					return;
				}

				if (ShowBacklightIfNotActive(current.route.up, true))
				{
					return;
				}
			}

			if (IsCloseBookBacklightActive())
			{
				ShowAnyBacklightOnOpenPages();
			}
		}

		private void Input_Down()
		{
			if (_isContentOpen)
			{
				return;
			}

			var current = currentBacklight;

			if (null != current)
			{
				if (ShowBacklightIfNotActive(current, true))
				{
					return;
				}

				if (ShowBacklightIfNotActive(current.route.down, true))
				{
					return;
				}
			}

			if (IsCloseBookBacklightActive())
			{
				ShowAnyBacklightOnOpenPages();
			}
		}

		/// <summary>
		/// With content open, left goes to the previous content. When the left arrow is
		/// highlighted, the press flips the page instead of moving along the route.
		/// </summary>
		private void Input_Left()
		{
			if (_isContentOpen)
			{
				_contentManager.OpenPrevContentImmediately();
				return;
			}

			if (_leftArrowBacklight.isActive)
			{
				_worker.FlipLeftPage();
				return;
			}

			var current = currentBacklight;

			if (null != current)
			{
				if (ShowBacklightIfNotActive(current, true))
				{
					return;
				}

				if (ShowBacklightIfNotActive(current.route.left, true))
				{
					return;
				}
			}

			if (IsCloseBookBacklightActive())
			{
				ShowAnyBacklightOnOpenPages();
			}
		}

		private void Input_Right()
		{
			if (_isContentOpen)
			{
				_contentManager.OpenNextContentImmediately();
				return;
			}

			if (_rightArrowBacklight.isActive)
			{
				_worker.FlipRightPage();
				return;
			}

			var current = currentBacklight;

			if (null != current)
			{
				if (ShowBacklightIfNotActive(current, true))
				{
					return;
				}

				if (ShowBacklightIfNotActive(current.route.right, true))
				{
					return;
				}
			}

			if (IsCloseBookBacklightActive())
			{
				ShowAnyBacklightOnOpenPages();
			}
		}

		/// <summary>
		/// This checks isAccessible rather than isActive, so the button flips whenever the arrow is
		/// accessible, without the arrow being highlighted first.
		/// </summary>
		private void Input_TurnLeftPage()
		{
			if (!_isContentOpen && _leftArrowBacklight.isAccessible)
			{
				_worker.FlipLeftPage();
			}
		}

		private void Input_TurnRightPage()
		{
			if (!_isContentOpen && _rightArrowBacklight.isAccessible)
			{
				_worker.FlipRightPage();
			}
		}

		private bool IsCloseBookBacklightActive()
		{
			return _closeBookFrontBacklight.isActive || _closeBookBackBacklight.isActive;
		}

		/// <summary>
		/// The left page is tried first. The right page gets focus only when nothing on the left
		/// could be shown.
		/// </summary>
		private void ShowAnyBacklightOnOpenPages()
		{
			if (!ShowAnyBacklightOnPage(_worker.leftPage))
			{
				ShowAnyBacklightOnPage(_worker.rightPage);
			}
		}

		private bool ShowAnyBacklightOnPage(TravelBookPage page)
		{
			var contents = page.contents;

			for (int i = 0, length = contents.Length; i < length; i++)
			{
				var content = contents[i];

				if (ShowBacklightIfNotActive(content.backlight, true))
				{
					return true;
				}
			}

			return false;
		}

		private void OnContentOpen(TravelBookContent content)
		{
			_isContentOpen = true;
		}

		private void OnContentClose(TravelBookContent content)
		{
			_isContentOpen = false;
		}

		private void Subscribe()
		{
			TravelBookContent.onOpen += OnContentOpen;
			TravelBookContent.onClose += OnContentClose;
		}

		private void Unsubscribe()
		{
			TravelBookContent.onOpen -= OnContentOpen;
			TravelBookContent.onClose -= OnContentClose;
		}
	}

}
