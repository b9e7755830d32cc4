/*
 * Builds a fence of random length on each spawn by driving three builders from one preset, then
 * moves the pass trigger and recycler slave to the fence's far end. The chosen length also feeds
 * length and generatorOffset, so the next obstacle is placed past the fence. Vegetable hits that
 * come back through OnVehicleHit mark the pass as failed.
 */
using UnityEngine;
using Obstacles.FenceInternal;

namespace Obstacles
{
	public class FenceObstacle : BaseUsualObstacle
	{
		[SerializeField]
		private FenceBuilder _fenceBuilder;

		[SerializeField]
		private VegetableBuilder _vegetableBuilder;

		[SerializeField]
		private ScarecrowBuilder _scarecrowBuilder;

		[SerializeField]
		private FenceObstaclePreset _preset;

		[SerializeField]
		private BaseVibrationPreset _vibrationPreset;

		protected float _length;
		protected GameObject _gameObject;

		private Transform _passTriggerTransform;
		private Transform _recyclerSlaveTransform;

		public override UsualObstacleType type
		{
			get { return UsualObstacleType.Fence; }
		}

		public override float length
		{
			get { return _length; }
		}

		/// <summary>
		/// The base offset plus this run's length; e.g. a base of 4 and a 12-unit fence give 16.
		/// </summary>
		public override float generatorOffset
		{
			get { return base.generatorOffset + _length; }
		}

		public override void OnInstantiate()
		{
			base.OnInstantiate();
			_gameObject = gameObject;
			_passTriggerTransform = _passTrigger.transform;
			_recyclerSlaveTransform = _recyclerSlave.transform;
			_fenceBuilder.Init(_preset);
			// Vegetables and the scarecrow are built under this obstacle's parent, not under it;
			// vegetables report vehicle hits through OnVehicleHit.
			_vegetableBuilder.Init(_preset, _transform.parent, OnVehicleHit);
			_scarecrowBuilder.Init(_preset, _transform.parent);
		}

		public override void OnPush()
		{
			base.OnPush();
			_fenceBuilder.Recycle();
			_vegetableBuilder.Recycle();
			_scarecrowBuilder.Recycle();
			_gameObject.SetActive(false);
		}

		public override void OnSpawn(Vector2 point)
		{
			base.OnSpawn(point);
			_gameObject.SetActive(true);
			Build();
		}

		/// <summary>
		/// The length is drawn first, so all three builders and AdaptTriggers use the same value.
		/// </summary>
		private void Build()
		{
			_length = _preset.lengthRange.Random();
			_fenceBuilder.Build(_length);
			_vegetableBuilder.Build(_length);
			_scarecrowBuilder.Build(_length);
			AdaptTriggers();
		}

		/// <summary>
		/// Both trigger points move to the fence's end along x; e.g. an obstacle at x 30 with
		/// length 12 puts them at 42.
		/// </summary>
		protected virtual void AdaptTriggers()
		{
			var position = _transform.position;
			position.x += _length;

			_passTriggerTransform.position = position;
			_recyclerSlaveTransform.position = position;
		}

		private void OnVehicleHit()
		{
			PassTriggerHelper.SetFailureIfRequired(ref _passState);
		}

		private void Vibrate()
		{
			if (null != _vibrationPreset)
			{
				VibrationHelper.Vibrate(_vibrationPreset);
			}
		}
	}
}
