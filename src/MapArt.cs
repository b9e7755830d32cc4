/*
 * Map item that plays sounds on open and close. When scaled into the bag, it cross-fades from the
 * large map to a small image over the scale's duration.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DALRITRO.Utilities;

public class MapArt : Art
{
	public override ArtName artName { get { return ArtName.Map; } }
	public ArtView artView => _artView;

	[SerializeField]
	private UIAudioClip _showAudio;
	[SerializeField]
	private UIAudioClip _hideAudio;
	[SerializeField]
	private Image _smallImage;
	[SerializeField]
	private CanvasGroup _largeMapGroup;

	public override void Init(ArtView view, InputZoneManager zoneManager)
	{
		base.Init(view, zoneManager);

		// After Init only the large map is visible.
		_smallImage.enabled = false;
		CanvasUtility.Show(_largeMapGroup);
	}

	public override void ScaleToBag(float duration, TweenCallback onComplete)
	{
		base.ScaleToBag(duration, onComplete);

		_smallImage.enabled = true;
		// The small image starts fully transparent, so its fade in mirrors the large map fading
		// out over the same duration.
		DALRITRO.Utilities.ColorUtility.SetAlpha(_smallImage, 0f);
		CanvasUtility.Show(_largeMapGroup);

		_largeMapGroup.DOFade(0f, duration);
		_smallImage.DOFade(1f, duration);
	}

	protected override void OpenInternal()
	{
		_showAudio.Play();
	}

	protected override void CloseInternal()
	{
		_hideAudio.Play();
	}
}
