/*
 * Drives one travel-book content item through three states: Locked, Unlocked and Posted. The state
 * is read from and written back to the TravelBookManager. Pressing the item's button on unlocked
 * content posts it: the state is saved, the item pops in, a sound plays and onPost fires. Pressing
 * it on posted content opens it: _self squeezes, then hides while a clone (_copy) grows and moves
 * to the centre of _copyParent. Close snaps _self back to its resting pose. Init must run before
 * OnBookOpen, because it supplies _bookManager and _copy, and SetContentManager must run before
 * Close or any opening.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;

using SC.Math;
using DALRITRO.Utilities;

namespace TravelBookInternal
{
	using TravelBook;

	public abstract class TravelBookContent : MonoBehaviour
	{
		// const ===============================================================
		private static readonly Vector3 kCenterPosition = Vector3.zero;

		// serialized field ====================================================
		[SerializeField] protected ContentNameStableEnum _name;
		[SerializeField] protected TravelBookContentPreset _preset;
		[SerializeField] protected RectTransform _self;
		[SerializeField] protected Transform _copyParent;
		[SerializeField] protected Badge _badge;
		[SerializeField] protected BaseBacklight _backlight;
		[SerializeField] protected GameObject[] _souvenirParts;

		// field ===============================================================
		protected bool _ignoreStateUpdate;

		/// <summary>
		/// Either set directly by Post and UpdateState, or loaded from the manager; UpdateView maps
		/// any value other than Posted or Unlocked to the locked view.
		/// </summary>
		protected ContentState _state;

		/// <summary>
		/// Clone of _self made once in Init; it is visible only while opening or open, and _self is
		/// visible the rest of the time.
		/// </summary>
		protected RectTransform _copy;

		protected TravelBookPage _page;
		protected TravelBookManager _bookManager;
		protected TravelBookContentManager _contentManager;

		/// <summary>
		/// Close returns early unless Open or OpenImmediately set this, so OnBookClose on content
		/// that was never opened only kills tweens.
		/// </summary>
		private bool _isOpen;

		/// <summary>
		/// All five tweens are killed together at the start of each transition, so an earlier
		/// animation cannot keep writing scale or position.
		/// </summary>
		private Tween _postTween;
		private Tween _squeezeTween;
		private Tween _openScaleXTween;
		private Tween _openScaleYTween;
		private Tween _openMoveTween;

		/// <summary>
		/// Only stored here; callers set up the links.
		/// </summary>
		private TravelBookContent _prev;
		private TravelBookContent _next;

		// delegate & event ====================================================
		public static event System.Action<TravelBookContent> onPost;
		/// <summary>
		/// These events are static, so a listener hears every content instance, and the instance is
		/// passed as the argument.
		/// </summary>
		public static event System.Action<TravelBookContent> onOpen;
		public static event System.Action<TravelBookContent> onClose;

		// property ============================================================
		public ContentName contentName { get { return _name.value; } }

		public ContentState state { get { return _state; } }

		public BaseBacklight backlight { get { return _backlight; } }

		public TravelBookPage page { get { return _page; } }

		public TravelBookContent prev
		{
			get { return _prev; }
			set { _prev = value; }
		}

		public TravelBookContent next
		{
			get { return _next; }
			set { _next = value; }
		}
		// method ==============================================================
		public virtual void Init(TravelBookPage page, TravelBookManager bookManager)
		{
			// The copy is created before the state is read; the forced UpdateState reads the
			// manager even if state updates are ignored.
			_page = page;
			_bookManager = bookManager;

			CreateCopy();
			UpdateState(true);
		}

		public void SetContentManager(TravelBookContentManager contentManager)
		{
			_contentManager = contentManager;
		}

		/// <summary>
		/// No method here clears this flag; afterwards only UpdateState(true) and Post change
		/// _state.
		/// </summary>
		public void IgnoreStateUpdate()
		{
			_ignoreStateUpdate = true;
		}

		/// <summary>
		/// Stores the state without redrawing; OnBookOpen re-reads the manager before it redraws.
		/// </summary>
		public void UpdateState(ContentState state)
		{
			if(false == _ignoreStateUpdate)
			{
				_state = state;
			}
		}

		public void UpdateState(bool force = false)
		{
			// With force true the condition holds whatever the flag is; with force false it holds
			// only while the flag is unset.
			if(false == _ignoreStateUpdate | force)
			{
				_state = _bookManager.GetContentState(_name.value);
			}
		}

		public virtual void OnBookOpen()
		{
			UpdateState(false);
			UpdateView();
		}

		public virtual void OnBookClose()
		{
			KillTweens();
			// Silent close; it does nothing past KillTweens unless the content is open.
			Close(false);
		}

		protected virtual void CreateCopy()
		{
			_copy = Instantiate(_self, _copyParent);
		}

		// View Update Method
		private void UpdateView()
		{
			// Locked and any unknown state share the fully hidden view.
			switch(_state)
			{
				case ContentState.Posted:
					SetPostedState();
					break;

				case ContentState.Unlocked:
					SetUnlockedState();
					break;

				case ContentState.Locked:
				default:
					SetLockedState();
					break;
			}
		}

		protected virtual void SetPostedState()
		{
			KillTweens();

			_copy.gameObject.SetActive(false);
			_self.gameObject.SetActive(true);

			_self.localScale = _preset.idleScale;

			_badge.Disable();

			for(int i = 0, size = _souvenirParts.Length; i < size; ++i)
			{
				_souvenirParts[i].SetActive(true);
			}
		}

		/// <summary>
		/// _self stays hidden here, but the souvenir parts are shown, unlike the locked view.
		/// </summary>
		protected virtual void SetUnlockedState()
		{
			KillTweens();

			_copy.gameObject.SetActive(false);
			_self.gameObject.SetActive(false);

			_badge.Disable();

			for(int i = 0, size = _souvenirParts.Length; i < size; ++i)
			{
				_souvenirParts[i].SetActive(true);
			}
		}

		protected virtual void SetLockedState()
		{
			KillTweens();

			_copy.gameObject.SetActive(false);
			_self.gameObject.SetActive(false);

			_badge.Disable();

			for(int i = 0, size = _souvenirParts.Length; i < size; ++i)
			{
				_souvenirParts[i].SetActive(false);
			}
		}

		// Open Animation
		private void Post()
		{
			// The state is saved to the manager before any animation, so it persists even if the
			// pop is cut short.
			_state = ContentState.Posted;
			_bookManager.SetContentState(_name.value, _state);

			KillTweens();

			_copy.gameObject.SetActive(false);
			_self.gameObject.SetActive(true);

			_self.localScale = _preset.postScale;

			_badge.Disable();

			// Scales from postScale back to idleScale; SetUpdate(true) makes the tween ignore
			// Time.timeScale.
			_postTween = _self.DOScale(_preset.idleScale, _preset.postDuration).SetUpdate(true);

			_preset.postAudio.Play();

			DelegateUtility.InvokeSafe(onPost, this);
		}

		public void EnableBadge()
		{
			_badge.Enable();
		}

		private void Open()
		{
			// Set first, so Close works even in the middle of the squeeze or grow animation.
			_isOpen = true;

			KillTweens();

			OnBeforeOpen();

			_copy.gameObject.SetActive(false);
			_self.gameObject.SetActive(true);

			// The squeeze's OnComplete calls OpenCopy, so the swap to the copy waits until the
			// squeeze ends.
			SqueezeSelf();
			_preset.openAudio.Play();

			DelegateUtility.InvokeSafe(onOpen, this);
		}

		public void Close(bool withSound)
		{
			if(false == _isOpen)
			{
				return;
			}

			_isOpen = false;

			KillTweens();

			_copy.gameObject.SetActive(false);
			_self.gameObject.SetActive(true);
			// Closing has no reverse animation; _self goes straight back to idle scale.
			_self.localScale = _preset.idleScale;

			_contentManager.DisableCloseContentButton();
			_contentManager.EnableCloseBookButton();

			DelegateUtility.InvokeSafe(onClose, this);

			if(withSound)
			{
				_preset.closeAudio.Play();
			}
		}

		private void SqueezeSelf()
		{
			_self.localScale = _preset.idleScale;
			_squeezeTween = _self.DOScale(_preset.squeezeScale, _preset.squeezeDuration).SetUpdate(true).OnComplete(OpenCopy);
		}

		private void OpenCopy()
		{
			_self.gameObject.SetActive(false);
			_copy.gameObject.SetActive(true);

			// The copy starts at _self's world position and current scale, so the swap does not
			// jump before it tweens.
			_copy.position = _self.position;
			_copy.localScale = _self.localScale;

			// The size is copied because the copy sits under a different parent, where its anchors
			// may give it another rect.
			var size = _self.rect;
			_copy.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.width);
			_copy.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.height);

			var scale = _preset.openScale;
			var duration = _preset.openDuration;

			// All three tweens share one duration, and only the X tween carries OnAfterOpen, so
			// the hook fires once.
			_openScaleXTween = _copy.DOScaleX(scale.x, duration).SetUpdate(true).SetEase(_preset.openScaleXCurve).OnComplete(OnAfterOpen);
			_openScaleYTween = _copy.DOScaleY(scale.y, duration).SetUpdate(true).SetEase(_preset.openScaleYCurve);
			// Local origin of _copyParent is where opened content comes to rest.
			_openMoveTween = _copy.DOLocalMove(kCenterPosition, duration).SetUpdate(true).SetEase(_preset.openMoveCurve);
		}

		protected virtual void OnBeforeOpen()
		{

		}

		protected virtual void OnAfterOpen()
		{

		}

		private void KillTweens()
		{
			TweenUtility.KillSafe(_postTween);
			TweenUtility.KillSafe(_squeezeTween);
			TweenUtility.KillSafe(_openScaleXTween);
			TweenUtility.KillSafe(_openScaleYTween);
			TweenUtility.KillSafe(_openMoveTween);
		}

		/// <summary>
		/// Skips the squeeze, the sound and the tweens, and sets the final open pose at once. The
		/// hooks still run before and after it, and onOpen fires, just as with the animated open.
		/// </summary>
		public void OpenImmediately()
		{
			if(_state != ContentState.Posted)
			{
				return;
			}

			_isOpen = true;

			KillTweens();
			OnBeforeOpen();

			var size = _self.rect;
			_copy.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.width);
			_copy.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.height);

			_copy.localPosition = kCenterPosition;
			_copy.localScale = _preset.openScale;

			_self.gameObject.SetActive(false);
			_copy.gameObject.SetActive(true);

			OnAfterOpen();

			DelegateUtility.InvokeSafe(onOpen, this);
		}

		public void OnOpenButtonPress()
		{
			// Locked content ignores the press.
			switch(_state)
			{
				case ContentState.Unlocked:
					Post();
					break;

				case ContentState.Posted:
					Open();
					break;
			}
		}
	}
}
