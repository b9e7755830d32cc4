/*
 * Controls a map fog patch that becomes visible once a given biome is reached. MapPatchHelper maps
 * each patch type to its unlock biome, which IsUnlocked compares against. UpdateState shows or
 * hides the image at once, while DrawPatch reveals it by tweening a shader phase with a draw
 * sound. OnMapClosed cuts a running draw short and leaves the patch on its full material.
 */
using System;

using BitStrap;
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

using DALRITRO.Utilities;

public static class MapPatchHelper
{
	/// <summary>
	/// Returns the biome at which a patch type unlocks; for example, SteppeWhale unlocks at
	/// RockyMountains. Values outside the eight cases give NONE.
	/// </summary>
	public static BiomeName GetUnlockBiome(MapPatch.Type patchType)
	{
		switch (patchType)
		{
			case MapPatch.Type.NightForestGiant:
				return BiomeName.WinterForest;

			case MapPatch.Type.WinterForestMountain:
				return BiomeName.GreenForest;

			case MapPatch.Type.GreenForestDeer:
				return BiomeName.Steppe;

			case MapPatch.Type.SteppeWhale:
				return BiomeName.RockyMountains;

			case MapPatch.Type.RockyMountainsGiantEyes:
				return BiomeName.KeleCity;

			case MapPatch.Type.KeleCityHeart:
				return BiomeName.DustyDesert;

			case MapPatch.Type.DustyDesertPuya:
				return BiomeName.Swamp;

			case MapPatch.Type.SwampCrow:
				return BiomeName.Final;

			default:
				return BiomeName.NONE;
		}
	}
}

public class MapPatch : MonoBehaviour
{
	public enum Type
	{
		NightForestGiant = 0,
		WinterForestMountain = 1,
		GreenForestDeer = 2,
		SteppeWhale = 3,
		RockyMountainsGiantEyes = 4,
		KeleCityHeart = 5,
		DustyDesertPuya = 6,
		SwampCrow = 7,
	}

	[Serializable]
	public class TypeStableEnum : StableEnum<Type>
	{
		public static implicit operator TypeStableEnum(Type value)
		{
			return new TypeStableEnum { _value = value };
		}
	}

	[SerializeField]
	private TypeStableEnum _type;
	[SerializeField]
	private Image _patchImage;
	[SerializeField]
	private Material _fullMaterial;
	[SerializeField]
	private Material _tweenableMaterial;
	[SerializeField]
	private FloatVariable _absoluteDrawDuration;
	[SerializeField]
	private float _localDrawDuration = 1.0f;
	[SerializeField]
	private AudioSource _drawAudio;

	private Tween _drawTween;
	private Tween _audioFadeTween;
	private float _audioVolume;

	private static readonly int kPhasePropId = Shader.PropertyToID("_Phase");

	public bool isEnabled { get { return _patchImage.enabled; } }

	private void Awake()
	{
		CaptureAudioVolume();
	}

	private void CaptureAudioVolume()
	{
		_audioVolume = _drawAudio.volume;
	}

	public void OnMapClosed()
	{
		bool wasDrawing = _drawTween != null && _drawTween.IsActive();
		TweenUtility.KillSafe(_drawTween);
		TweenUtility.KillSafe(_audioFadeTween);
		if (wasDrawing)
		{
			OnDrawPatchComplete();
		}
	}

	[Button]
	public Tween DrawPatch()
	{
		// The two durations multiply; for example, an absolute 2 s times a local 1.5 gives a 3 s
		// draw.
		float duration = _absoluteDrawDuration * _localDrawDuration;

		// SetUpdate(true) makes the tween ignore Time.timeScale, so the draw still plays with the
		// time scale at zero.
		_drawTween = _tweenableMaterial.DOFloat(1.0f, kPhasePropId, duration)
			.OnStart(OnDrawPatchStart)
			.SetEase(Ease.Linear)
			.SetUpdate(true)
			.OnComplete(OnDrawPatchComplete);

		return _drawTween;
	}

	public bool IsUnlocked(BiomeName currentBiome)
	{
		BiomeName patchUnlockBiome = MapPatchHelper.GetUnlockBiome(_type);
		// Relies on BiomeName's declaration order: a patch counts as unlocked at its unlock biome
		// and at every later one.
		return currentBiome >= patchUnlockBiome;
	}

	public void UpdateState(BiomeName remarkedBiome)
	{
		bool isUnlocked = IsUnlocked(remarkedBiome);
		Show(isUnlocked);
	}

	private void OnDrawPatchStart()
	{
		_patchImage.material = _tweenableMaterial;
		Show(true);
		PlayDrawSound();
	}

	/// <summary>
	/// The phase is reset on the shared tweenable material so that the next draw starts from zero.
	/// </summary>
	private void OnDrawPatchComplete()
	{
		_patchImage.material = _fullMaterial;
		_tweenableMaterial.SetFloat(kPhasePropId, 0.0f);
	}

	private void Show(bool isShown)
	{
		_patchImage.enabled = isShown;
	}

	private void PlayDrawSound()
	{
		// The sound is split at 30% of the draw; for example, a 3 s draw gives 0.9 s and 2.1 s.
		// The volume is first restored to the level captured in Awake, which a previous fade may
		// have lowered.
		float totalTime = _drawTween.Duration(includeLoops: true);
		float fadeInTime = totalTime * 0.3f;
		float fadeOutTime = totalTime - fadeInTime;

		TweenUtility.KillSafe(_audioFadeTween);

		_drawAudio.volume = _audioVolume;
		_audioFadeTween = _drawAudio.FadeOut(fadeInTime, fadeOutTime);
		_drawAudio.Play();
	}
}
