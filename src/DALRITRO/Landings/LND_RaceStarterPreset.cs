/*
 * Tuning asset for the race start: the camera slide ease and duration, the master-volume fade
 * ease, delay, duration and target, and the eclipse fade preset. The fields are private and
 * exposed read-only.
 */
using UnityEngine;
using DG.Tweening;

namespace DALRITRO.Landings
{
	[CreateAssetMenu(menuName = "ScriptableObjects/Landings/Common/LND_RaceStarterPreset")]
	public class LND_RaceStarterPreset : ScriptableObject
	{
		public Ease cameraMoveEase => _cameraMoveEase;
		public float cameraMoveDuration => _cameraMoveDuration;

		public Ease audioEase => _audioEase;
		public float audioFadeDelay => _audioFadeDelay;
		public float audioFadeOutDuration => _audioFadeOutDuration;
		public float audioEndVolume => _audioEndVolume;

		public EclipsePreset eclipse => _eclipse;

		/// <summary>
		/// With the defaults, the camera slide and the audio fade both last 2 seconds, start
		/// together, and the audio ends at zero volume.
		/// </summary>
		[SerializeField] private Ease _cameraMoveEase = Ease.InSine;

		[SerializeField] private float _cameraMoveDuration = 2f;

		[SerializeField] private Ease _audioEase = Ease.InQuad;

		[SerializeField] private float _audioFadeDelay = 0f;

		[SerializeField] private float _audioFadeOutDuration = 2f;

		[SerializeField] private float _audioEndVolume = 0f;

		[SerializeField] private EclipsePreset _eclipse;
	}
}
