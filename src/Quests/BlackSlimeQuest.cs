/*
 * Makes a black slime pool that slows and grounds any vehicle body entering its trigger, then
 * fails the vehicle if it comes to rest inside. On entry, DOTween tweens drive the target speed
 * factor to 0 and, after a delay, the jump factor to 0. It also hands the camera a follow
 * influence, disables flying, and starts a check that switches on the damager once the body stops
 * and failDelay has passed. Exit reverses this: speed tweens back to 1, the jump factor is
 * restored at once, flying is re-enabled and the check is stopped. An invulnerable vehicle gets
 * the surface collider instead of the trigger.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using System.Collections;
using UnityEngine;

using Race.Consts;
using Quests.BlackSlimeInternal;

namespace Quests
{   
	using static TweenUtility;
	using static CoroutineUtility;
	public class BlackSlimeQuest : BaseQuestObstacle
	{
		[SerializeField]
		private PredefinedSegmentGenerator _segmentGenerator;
		[SerializeField]
		private BlackSlimePreset _preset;
		[SerializeField]
		private BlackSlimeDamager _damager;
		[SerializeField]
		private BlackSlimeVehicleTrigger _vehicleTrigger;
		[SerializeField]
		private Collider2D _triggerCollider;
		[SerializeField]
		private Collider2D _surfaceCollider;
		[Header("OilFlops")]
		[SerializeField]
		private int _oilFlopCount = 20;
		[SerializeField]
		private BlackSlimeOilFlop _oilFlopPrefab;
		[SerializeField]
		private Transform _oilFlopRoot;
		[SerializeField]
		private Transform _oilFlopLeftPoint;
		[SerializeField]
		private Transform _oilFlopRightPoint;
		[Header("OilBubble")]
		[SerializeField]
		private BlackSlimeBubble _bubble;
		[SerializeField]
		private Transform _pipe;

		private GameObject _gameObject;
		private BlackSlimeOilFlop[] _oilFlops;
		
		private Coroutine _stuckCoroutine;
		private Tween _speedFactorTween;
		private Tween _jumpFactorTween;

		/// <summary>
		/// Captured on entry before the jump tween starts and written back directly on exit.
		/// </summary>
		private float _prevJumpFactor;

		private bool _isPerformed;

		public override BaseAppliableSegmentGenerator segmentGenerator { get { return _segmentGenerator; } }
		public override QuestName questName { get { return QuestName.RM_BlackSlime; } }

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (other.CompareTag("VehicleBody"))
			{
				var bodyTriggerController = other.GetComponent<BodyTriggerController>();
				if (null != bodyTriggerController)
				{
					var vehicle = bodyTriggerController.vehicle;
					var body = vehicle.bodyRigidbody;

					// Slow Down
					TweenUtility.KillSafe(_speedFactorTween, false);
					// The previous speed tween is killed first so two tweens never write
					// targetSpeedFactor at the same time.
					_speedFactorTween = DOTween.To(
						() => { return vehicle.targetSpeedFactor; },
						(x) => { vehicle.targetSpeedFactor = x; },
						0.0f, _preset.slowDownDuration
					);

					// Jump Control
					_prevJumpFactor = vehicle.jumpFactor;
					TweenUtility.KillSafe(_jumpFactorTween, false);
					_jumpFactorTween = DOTween.To(
						() => { return vehicle.jumpFactor; },
						(x) => { vehicle.jumpFactor = x; },
						0.0f, _preset.jumpDownDuration
					)
					.SetDelay(_preset.jumpDownDelay);

					// Start stuck control
					vehicle.cameraController.SetVehicle(_preset.cameraFollowerInfluence, _preset.cameraFollowerInDuration);
					// The condition is read, changed and assigned back through the property for
					// the change to apply.
					var condition = vehicle.condition;
					condition.isFlyable = false;
					vehicle.condition = condition;
					// Restarts the check so that only one stuck check runs per vehicle entry.
					CoroutineUtility.StopCoroutineSafe(this, ref _stuckCoroutine);
					_stuckCoroutine = StartCoroutine(CheckStuckCoroutine(body));
				}
			}
		}
		private void OnTriggerExit2D(Collider2D other)
		{
			if (other.CompareTag("VehicleBody"))
			{
				var bodyTriggerController = other.GetComponent<BodyTriggerController>();
				if (null != bodyTriggerController)
				{
					var vehicle = bodyTriggerController.vehicle;
					
					// Speed Up
					TweenUtility.KillSafe(_speedFactorTween, false);
					_speedFactorTween = DOTween.To(
						() => { return vehicle.targetSpeedFactor; },
						(x) => { vehicle.targetSpeedFactor = x; },
						1.0f, _preset.speedUpDuration
					);

					// Jump Control
					TweenUtility.KillSafe(_jumpFactorTween, false);
					// Unlike speed, the jump factor is restored instantly rather than tweened
					// back.
					vehicle.jumpFactor = _prevJumpFactor;

					// Stop stuck control
					vehicle.cameraController.UnsetVehicle(_preset.cameraFollowerOutDuration);
					var condition = vehicle.condition;
					condition.isFlyable = true;
					vehicle.condition = condition;
					CoroutineUtility.StopCoroutineSafe(this, ref _stuckCoroutine);
				}
			}
		}

		public override void OnInstantiate()
		{
			base.OnInstantiate();

			_gameObject = gameObject;

			_vehicleTrigger.Init(OnVehicleTrigger);
			_bubble.Init(_preset, this);

			InitOilFlops();
		}
		public override void OnSpawn(Vector2 point)
		{
			base.OnSpawn(point);

			// The damager starts off on each spawn and is switched on only by CheckStuckCoroutine.
			_damager.state = false;

			Randomize();
		}
		public override void OnPop()
		{
			base.OnPop();

			_isPerformed = false;

			_gameObject.SetActive(true);
		}
		public override void OnPush()
		{
			base.OnPush();

			_bubble.Clear();

			_gameObject.SetActive(false);
		}
		/// <summary>
		/// Guards base.Perform so it runs at most once between pops, because OnPop resets the flag.
		/// </summary>
		public override void Perform()
		{
			if (_isPerformed)
				return;

			base.Perform();

			_isPerformed = true;
		}

		/// <summary>
		/// The do-while samples the velocity at least once. The threshold 0.00001 on the squared
		/// speed is a speed of about 0.0032.
		/// </summary>
		private IEnumerator CheckStuckCoroutine(Rigidbody2D vehicleBody)
		{
			var sqrSpeed = float.MaxValue;

			do
			{
				sqrSpeed = vehicleBody.velocity.sqrMagnitude;
				yield return null;
			}
			while (sqrSpeed > 0.00001f);

			yield return new WaitForSeconds(_preset.failDelay);

			_damager.state = true;
		}

		/// <summary>
		/// The pipe and bubble always take opposite areas: if isBubbleOnTheLeft, the bubble goes to
		/// leftArea and the pipe to rightArea; otherwise they are swapped.
		/// </summary>
		private void Randomize()
		{
			var bubbleAreaX = 0.0f;
			var pipeAreaX = 0.0f;

			if (_preset.isBubbleOnTheLeft)
			{
				pipeAreaX = _preset.rightArea;
				bubbleAreaX = _preset.leftArea;
			}
			else
			{
				pipeAreaX = _preset.leftArea;
				bubbleAreaX = _preset.rightArea;
			}

			_pipe.ReplaceLocalX(pipeAreaX);
			_bubble.Refresh(bubbleAreaX);
		}
		/// <summary>
		/// Exactly one of the two colliders is enabled: the surface collider for an invulnerable
		/// vehicle, the trigger otherwise.
		/// </summary>
		private void OnVehicleTrigger(BaseVehicleController vehicle)
		{
			var isInvulnerable = vehicle.isInvulnerable;

			_surfaceCollider.enabled = isInvulnerable;
			_triggerCollider.enabled = !isInvulnerable;
		}
		/// <summary>
		/// Each flop sits at a random point on the segment between the two local points; for
		/// example, 0.25 places it a quarter of the way from the left.
		/// </summary>
		private void InitOilFlops()
		{
			_oilFlops = new BlackSlimeOilFlop[_oilFlopCount];

			var leftPos = _oilFlopLeftPoint.localPosition;
			var rightPos = _oilFlopRightPoint.localPosition;

			for (int i = 0; i < _oilFlopCount; ++i)
			{
				var rndPos = Vector3.Lerp(leftPos, rightPos, RandomUtility.fromZeroToOne);
				var oilFlop = Instantiate(_oilFlopPrefab, _oilFlopRoot);

				oilFlop.Init(_preset, rndPos);

				_oilFlops[i] = oilFlop;
			}
		}
	}
}
