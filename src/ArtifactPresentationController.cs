/*
 * Plays the scene sequence that presents a newly obtained artifact. Init looks up the Art in the
 * container and instantiates it, plus an optional effect, under the artifact rect. It also finds
 * the matching stop point. Run unlocks the art, then chains tweens and coroutines through
 * completion callbacks: the camera moves up, the artifact slides in, it shrinks while the bag
 * rises, it drops to the stop point, and the screen eclipses. The final callback sets _isComplete,
 * which releases the shared Wait instruction, and raises onComplete. Run does nothing unless both
 * lookups in Init succeeded.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using DALRITRO.Utilities;

using Localization;

public class ArtifactPresentationController : MonoBehaviour
{
	/// <summary>
	/// A yield instruction that keeps a coroutine suspended until the eclipse callback sets
	/// _isComplete. Its one instance is built in the constructor and returned by wait.
	/// </summary>
	public class Wait : CustomYieldInstruction
	{
		private ArtifactPresentationController _owner;

		public Wait(ArtifactPresentationController owner) 
		{
			_owner = owner; 
		}

		public override bool keepWaiting => !_owner._isComplete;
	}

	/// <summary>
	/// Defaults in seconds for the serialized timing fields below.
	/// </summary>
	private const float kDefaultShowDuration = 3f;
	private const float kDefaultShringDelay = 2f;
	private const float kDefaultShringScaleDuration = 3f;
	private const float kDefaultShringMoveDuration = 2f;
	private const float kDefaultPutDelay = 1f;
	private const float kDefaultPutDuration = 2f;
	private const float kDefaultEclispeDuration = 3f;

	[SerializeField]
	private UIEclipse _eclipse = default;
	[SerializeField]
	private Canvas _canvas = default;
	[SerializeField]
	private CanvasGroup _canvasGroup = default;

	[SerializeField]
	private AudioSource _audio = default;
	[SerializeField]
	private Text _titleText = default;
	[SerializeField]
	private Localizable _titleLocalizable = default;
	[SerializeField]
	private RectTransform _bagStopPoint = default;
	[SerializeField]
	private RectTransform _bagFront = default;
	[SerializeField]
	private RectTransform _bagBack = default;
	[SerializeField]
	private RectTransform _artifact = default;

	[Header("Presentation")]
	[SerializeField]
	private float _presentationShowDuration = kDefaultShowDuration;
	[SerializeField]
	private float _presentationShrinkDelay = kDefaultShringDelay;
	[SerializeField]
	private float _presentationShrinkScaleDuration = kDefaultShringScaleDuration;
	[SerializeField]
	private float _presentationShrinkMoveDuration = kDefaultShringMoveDuration;
	[SerializeField]
	private float _presentationPutDelay = kDefaultPutDelay;
	[SerializeField]
	private float _presentationPutDuration = kDefaultPutDuration;
	[SerializeField]
	private float _eclipseDuration = kDefaultEclispeDuration;

	[SerializeField]
	private ArtifactContainer _container = default;
	
	private ArtifactPresentationPosition[] _positions;

	private Art.Presentation _presentation;
	private Transform _cameraTransform;
	private RectTransform _rectTransform;
	private RectTransform _stopPoint;
	private Wait _wait;

	private Art _art;
	private ArtifactPresentationEffect _effect;
	/// <summary>
	/// The camera move values are copied from the art's presentation data in InitArt and used by
	/// MoveUp.
	/// </summary>
	private float _moveUpHeight;
	private float _moveUpDelay;
	private float _moveUpDuration;
	private bool _isInited;
	private bool _isComplete;

	public event Action onComplete;

	/// <summary>
	/// Wait only stores a reference to this object, so it can be created before Awake without
	/// touching any Unity API.
	/// </summary>
	protected ArtifactPresentationController()
	{
		_wait = new Wait(this);
	}

	public Wait wait => _wait;

	public RectTransform rectTransform => _rectTransform;

	private void Awake()
	{
		_rectTransform = GetComponent<RectTransform>();

		// The title starts fully transparent so that the DOFade in ChangeSize fades it in from
		// zero.
		_titleText.SetAlpha(0f);
	}

	public void Init(ArtName name, Transform cameraTransform, Camera camera)
	{
		// The compound &= does not short-circuit, so InitPositions still runs when InitArt fails,
		// but _isInited stays false.
		_isInited = InitArt(name);
		_isInited &= InitPositions(name);

		if (_isInited)
		{
			_canvas.worldCamera = camera;
			_cameraTransform = cameraTransform;

			// Stays hidden until Run, and only reached when _art exists, since SetState
			// dereferences it.
			SetState(false);
		}
	}

	public void Run()
	{
		if (!_isInited) return;

		// The art is unlocked at the very start of Run, before any animation plays.
		ItemManager.I.UnlockArt(_art.artName);
		SetState(true);
		PlayAudio();
		// MoveUp starts the chain MoveUp, ShowArtifact, ChangeSize, PutArtifactInBag, Eclipse,
		// where each step is started by the previous step's completion callback.
		MoveUp();

		if(_effect != null)
		{
			_effect.Run();
		}
	}

	private void MoveUp()
	{
		// DOBlendableMoveBy shifts the camera relative to where it is by _moveUpHeight on Y, after
		// _moveUpDelay.
		Vector3 pos = new Vector3(0f, _moveUpHeight, 0f);

		_cameraTransform
				.DOBlendableMoveBy(pos, _moveUpDuration)
				.SetEase(Ease.InOutSine)
				.SetDelay(_moveUpDelay)
				.OnComplete(ShowArtifact);
	}

	private void PlayAudio()
	{
		AudioClip clip = _presentation.sound;

		if(null == clip) return;

		_audio.clip = clip;

		Action callback = () => _audio.Play();
		float delay = _presentation.soundDelay;

		// A positive delay schedules the play through CoroutineUtility on this component, while
		// zero or a negative value plays at once.
		if(delay > 0f)
		{
			CoroutineUtility.Invoke(this, callback, delay, false);
		}
		else
		{
			callback();
		}
	}

	private void ShowArtifact()
	{
		// Slides the artifact's anchored Y to 0, then starts the ChangeSize coroutine.
		_artifact
				.DOAnchorPosY(0f, _presentationShowDuration)
				.OnComplete(() => StartCoroutine(ChangeSize()))
				.SetEase(Ease.OutSine);
	}

	private IEnumerator ChangeSize()
	{
		_art.OnBeforePresentation();

		yield return new WaitForSeconds(_presentationShrinkDelay);

		_art.OnPresentation();
		
		// ScaleToBag's callback starts PutArtifactInBag, so the drop waits for the scale, while
		// the title fade and bag moves run alongside it.
		_art.ScaleToBag(_presentationShrinkScaleDuration, () => StartCoroutine(PutArtifactInBag()));

		_titleText.DOFade(1f, _presentationShrinkScaleDuration);

		// SwitchToRectTransform expresses the bag stop point in _bagFront's anchored space, and
		// the resulting Y is the target for both bag pieces.
		float bafOffset = DOTweenModuleUI.Utils.SwitchToRectTransform(_bagStopPoint, _bagFront).y;

		_bagFront.DOAnchorPosY(bafOffset, _presentationShrinkMoveDuration);
		_bagBack .DOAnchorPosY(bafOffset, _presentationShrinkMoveDuration);
	}

	private IEnumerator PutArtifactInBag()
	{
		yield return new WaitForSeconds(_presentationPutDelay);

		// The target comes from the _stopPoint that InitPositions found for this art name.
		float artOffset = DOTweenModuleUI.Utils.SwitchToRectTransform(_stopPoint, _artifact).y;

		_artifact.DOAnchorPosY(artOffset, _presentationPutDuration)
				.SetEase(Ease.InSine)
				.OnComplete(Eclipse);
	}

	private void Eclipse()
	{
		// The master volume fades to zero over the same duration as the eclipse fade.
		const float kMasterVolume = 0f;

		_eclipse	.From(0f).To(1f).During(_eclipseDuration)
					.RespectTimeScale().OnComplete(() => {
						_isComplete = true;
						_audio.Stop();
						onComplete.InvokeSafe();
					}).Fade();
		GameplayMixerManager.I.server.FadeMasterVolume(kMasterVolume, _eclipseDuration);
	}

	private bool InitArt(ArtName name)
    {
        Art art = null;

		// An unknown name leaves every field unset and returns false.
		if (_container.TryGet(name, out art))
        {
			_presentation = art.presentation;

			ArtifactPresentationEffect effectPrefab = _presentation.effect;
			// The copy is parented to _artifact, so the artifact's anchor tweens carry it along.
			_art = Instantiate<Art>(art, _artifact);
			_art.SetView(Art.ArtView.Receive);

			if(effectPrefab != null)
			{
				_effect = Instantiate<ArtifactPresentationEffect>(effectPrefab, _artifact);
			}

			_titleLocalizable.Refresh(_presentation.titleKey);

            _moveUpHeight = _presentation.moveUpHeight;
            _moveUpDelay = _presentation.moveUpDelay;
            _moveUpDuration = _presentation.moveUpDuration;

			// Hides the fresh copy at once. This needs _art, which was just assigned.
			SetState(false);
            return true;
        }

        return false;
    }

	private bool InitPositions(ArtName name)
	{
		// Passing true includes inactive children in the search.
		_positions = GetComponentsInChildren<ArtifactPresentationPosition>(true);

		for(int i = 0, c = _positions.Length; i < c; i++)
		{
			var pos = _positions[i];

			// pos is typed as ArtifactPresentationPosition, so name here is its ArtName property
			// rather than the object name. The first match wins.
			if(pos.name == name)
			{
				_stopPoint = pos.GetComponent<RectTransform>();

				return true;
			}
		}

		return false;
	}

	public void SetState(bool state)
	{
		_art.gameObject.SetActive(state);
		_titleText.enabled = state;
		_canvasGroup.alpha = state ? 1f : 0f;
	}
}
