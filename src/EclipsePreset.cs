/*
 * Stores a configurable fade as an asset and replays it on a UIEclipse through its fluent IEclipse
 * builder. The mask selects which settings are applied. OnEnable splits the mask into one start
 * fragment (Color, From or To) and a list of the remaining fragments. The start fragment must be
 * applied on the UIEclipse, which resets the builder and hands it back; the remaining fragments
 * are chained onto that builder before Fade starts the tween.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using JetBrains.Annotations;
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(
	menuName = "ScriptableObjects/EclipsePreset")]
public class EclipsePreset : ScriptableObject {
	[SerializeField, NormalizedRange] private float _from;

	[SerializeField] private ColorReference _color = Color.black;
	private Fragment _startFragment;

	[SerializeField] private float _delay;

	[SerializeField, NormalizedRange] private float _to = 1f;

	[SerializeField] private float _duration = 1f;
	[SerializeField] private EaseCurve _easing = EaseCurve.Default;

	[SerializeField] private bool _respectTimeScale;
	[SerializeField, EnumFlag] private Fragment _fragmentsMask;
	private readonly List<Fragment> _otherFragments;

	private EclipsePreset() {
		var otherFragmentsCapacity = EnumUtility.Count<Fragment>() - 1;
		_otherFragments = new List<Fragment>(otherFragmentsCapacity);
	}

	/// <summary>
	/// Delay and duration both read as 0 when their flag is absent from the mask, which matches
	/// what Fade applies. With Delay unset, totalDuration equals the duration alone.
	/// </summary>
	public float delay {
		get { return (_fragmentsMask & Fragment.Delay) == Fragment.Delay ? _delay : 0f; }
	}

	public float duration {
		get { return (_fragmentsMask & Fragment.Duration) == Fragment.Duration ? _duration : 0f; }
	}

	public float totalDuration {
		get { return delay + duration; }
	}

	private void OnEnable() {
		PopulateFragments();
	}

	/// <summary>
	/// If the mask has none of Color, From or To, the start Apply returns null and nothing fades.
	/// </summary>
	public void Fade(UIEclipse eclipse, TweenCallback onComplete = null) {
		var builder = Apply(eclipse, _startFragment);

		if (builder != null) {
			Apply(builder, onComplete);
		}
	}

	/// <summary>
	/// Fragments are applied in the order PopulateFragments stored them. onComplete is attached
	/// last, and then Fade launches the tween.
	/// </summary>
	private void Apply(IEclipse eclipse, TweenCallback onComplete = null) {
		for (int i = 0, count = _otherFragments.Count; i < count; i++) {
			var fragment = _otherFragments[i];
			eclipse = Apply(eclipse, fragment);
		}

		eclipse.OnComplete(onComplete);
		eclipse.Fade();
	}

	[CanBeNull]
	private IEclipse Apply(UIEclipse eclipse, Fragment fragment) {
		switch (fragment) {
			case Fragment.Color:
				return eclipse.Paint(_color);
			case Fragment.From:
				return eclipse.From(_from);
			case Fragment.To:
				return eclipse.To(_to);
			default:
				return null;
		}
	}

	[CanBeNull]
	private IEclipse Apply(IEclipse eclipse, Fragment fragment) {
		switch (fragment) {
			case Fragment.Delay:
				return eclipse.Wait(_delay);
			case Fragment.Duration:
				return eclipse.During(_duration);
			case Fragment.Easing:
				return eclipse.Easing(_easing);
			case Fragment.Color:
				return eclipse.Paint(_color);
			case Fragment.From:
				return eclipse.From(_from);
			case Fragment.To:
				return eclipse.To(_to);
			// RespectTimeScale changes the builder only when the serialized toggle is on.
			// Otherwise the builder keeps its default of ignoring time scale.
			case Fragment.RespectTimeScale:
				if (_respectTimeScale) {
					return eclipse.RespectTimeScale();
				}

				break;
		}

		return eclipse;
	}

	private void CheckValues() {
		_delay = Mathf.Max(_delay, 0f);
		_duration = Mathf.Max(_duration, 0f);
		_from = Mathf.Clamp01(_from);
		_to = Mathf.Clamp01(_to);
	}

	private void PopulateFragments() {
		_startFragment = Fragment.NONE;
		_otherFragments.ClearIfNotEmpty();

		var values = EnumUtility.GetValues<Fragment>();
		foreach (var fragment in values) {
			// Keeps the flags that are present in the mask. NONE also passes this test, since
			// (mask & 0) == 0, and is dropped below.
			if ((_fragmentsMask & fragment) != fragment) {
				continue;
			}

			bool isStartFragment = false;

			if (fragment == Fragment.Color || fragment == Fragment.From || fragment == Fragment.To) {
				isStartFragment = true;
			}

			// The first Color, From or To found becomes the start fragment. Any later ones go into
			// the list and are applied through the IEclipse overload. For example, a mask of
			// From|To|Delay with From found first gives start From and a list holding To and
			// Delay.
			if (_startFragment == Fragment.NONE && isStartFragment) {
				_startFragment = fragment;
			} else if (fragment != Fragment.NONE) {
				_otherFragments.Add(fragment);
			}
		}
	}

	#region Inner Types

	[Flags]
	public enum Fragment {
		NONE = 0,
		Color = 1 << 0,
		From = 1 << 1,
		To = 1 << 2,
		Delay = 1 << 3,
		Duration = 1 << 4,
		Easing = 1 << 5,
		RespectTimeScale = 1 << 6
	}

	#endregion
}
