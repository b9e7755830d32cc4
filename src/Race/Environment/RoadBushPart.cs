/*
 * One shakeable piece of a bush, which RoadBush punches in position using tuning from the shared
 * preset.
 */
using UnityEngine;
using DG.Tweening;

namespace Race.Environment
{
	public class RoadBushPart : MonoBehaviour
	{
		#region Private fields

		[SerializeField]
		[Range(0, 1)]
		private float _punchFactor = 1f;

		private Transform _transform;
		private RoadBushPreset _preset;

		#endregion

		#region Public methods

		public void Init(RoadBushPreset preset)
		{
			_transform = transform;
			_preset = preset;
		}

		public Tween Punch(Vector2 dir)
		{
			// Example: amplitude 0.2, factor 0.5 and a rightward direction give an offset of (0.1,
			// 0). Init must have run first.
			var amp = _preset.partShakeAmplitude * _punchFactor * dir;
			return _transform.DOPunchPosition(amp, _preset.partShakeDuration, _preset.partShakeVibrato, _preset.partShakeElasticityRange);
		}

		#endregion
	}
}
