/*
 * Asset holding the timing, scale, easing and sound settings shared by TravelBookContent
 * instances. Each content item reads the values here as it animates a post, squeeze, open or
 * close.
 */
using UnityEngine;

using DALRITRO.Collections;
using DALRITRO.Utilities;

namespace TravelBookInternal
{
	[CreateAssetMenu(menuName = "ScriptableObjects/TravelBookContentPreset")]
	public class TravelBookContentPreset : ScriptableObject
	{
		// serialized field =================================================
		[Header("Duration")]
		[SerializeField] private float _postDuration;
		/// <summary>
		/// Durations are DOTween tween durations.
		/// </summary>
		[SerializeField] private float _squeezeDuration;
		[SerializeField] private float _openDuration;

		[Header("Scale")]
		[SerializeField] private Vector3 _idleScale;
		/// <summary>
		/// The post pop starts at this scale and settles to idleScale.
		/// </summary>
		[SerializeField] private Vector3 _postScale;
		/// <summary>
		/// End scale of the squeeze that comes before the copy appears.
		/// </summary>
		[SerializeField] private Vector3 _squeezeScale;
		/// <summary>
		/// Final scale of the open copy; OpenImmediately applies it directly.
		/// </summary>
		[SerializeField] private Vector3 _openScale;

		[Header("Curve")]
		[SerializeField] private AnimationCurve _openScaleXCurve;
		/// <summary>
		/// Each curve is the ease for one axis or for movement, so width, height and position can
		/// ease differently.
		/// </summary>
		[SerializeField] private AnimationCurve _openScaleYCurve;
		[SerializeField] private AnimationCurve _openMoveCurve;

		[Header("Audio")]
		[SerializeField] private UIAudioClip[] _openAudios;
		[SerializeField] private UIAudioClip[] _closeAudios;
		[SerializeField] private UIAudioClip[] _postAudios;

		// property =========================================================
		public float postDuration { get { return _postDuration; } }
		public float squeezeDuration { get { return _squeezeDuration; } }
		public float openDuration { get { return _openDuration; } }

		public Vector3 idleScale { get { return _idleScale; } }
		public Vector3 postScale { get { return _postScale; } }
		public Vector3 squeezeScale { get { return _squeezeScale; } }
		public Vector3 openScale { get { return _openScale; } }

		public AnimationCurve openScaleXCurve { get { return _openScaleXCurve; } }
		public AnimationCurve openScaleYCurve { get { return _openScaleYCurve; } }
		public AnimationCurve openMoveCurve { get { return _openMoveCurve; } }

		/// <summary>
		/// Each read picks a random clip through IListUtility.Random, so two reads may return
		/// different clips.
		/// </summary>
		public UIAudioClip openAudio { get { return IListUtility.Random<UIAudioClip>(_openAudios); } }
		public UIAudioClip closeAudio { get { return IListUtility.Random<UIAudioClip>(_closeAudios); } }
		public UIAudioClip postAudio { get { return IListUtility.Random<UIAudioClip>(_postAudios); } }
	}
}
