/*
 * Draws one map route line by tweening a shader phase on its graphic, paced by the route's
 * smoothed length. WalkRoute returns the tween so callers can await it, and sound plays during the
 * walk. OnMapClosed finishes a running walk on the full material.
 */
using BitStrap;
using DG.Tweening;

using UnityEngine;

using DALRITRO.Utilities;

public class MapRoute : MonoBehaviour
{
	[SerializeField]
	private MapRouteLineGraphic _graphic;
	[SerializeField]
	private MapRouteSmoother _smoother;
	[SerializeField]
	private Material _fullMaterial;
	[SerializeField]
	private Material _tweenableMaterial;
	[SerializeField]
	private FloatVariable _drawDuration;
	[SerializeField]
	private RandomAudioClipPlayer _drawAudioFirst;
	[SerializeField]
	private RandomAudioClipPlayer _drawAudioSecond;

	private Tween _walkTween;

	private static readonly int kPhasePropId = Shader.PropertyToID("_Phase");

	public void OnMapClosed()
	{
		bool wasWalking = _walkTween.IsActive();
		TweenUtility.KillSafe(_walkTween);
		if (wasWalking)
		{
			OnWalkRouteComplete();
		}
	}

	[Button]
	public Tween WalkRoute()
	{
		_graphic.material = _tweenableMaterial;

		float totalLength = _smoother.totalLength;
		// Duration scales with length; for example, a total length of 400 at 0.01 per unit lasts 4
		// s.
		float duration = totalLength * _drawDuration;

		_walkTween = _tweenableMaterial.DOFloat(1.0f, kPhasePropId, duration)
			.SetUpdate(true)
			.SetEase( Ease.Linear )
			.OnStart(() =>
			{
				Show(true);
			})
			.OnUpdate(OnWalkRouteUpdate)
			.OnComplete(OnWalkRouteComplete);

		return _walkTween;
	}

	private void OnWalkRouteUpdate()
	{
		if (_walkTween.IsComplete()) return;

		// Whenever the first clip has stopped it restarts, and the second clip is queued at half
		// the first clip's length, so the pair repeats for the whole walk.
		if (!_drawAudioFirst.source.isPlaying)
		{
			_drawAudioFirst.Play();

			float playDelay = _drawAudioFirst.source.clip.length * 0.5f;
			CoroutineUtility.Invoke(this, _drawAudioSecond.Play, playDelay);
		}
	}

	private void OnWalkRouteComplete()
	{
		_graphic.material = _fullMaterial;
		_tweenableMaterial.SetFloat(kPhasePropId, 0.0f);
	}

	public void Show(bool isShown)
	{
		_graphic.enabled = isShown;
	}
}
