/*
 * A pooled hedgehog damages a vehicle once per spawn, runs left along the ground and hops.
 * OnInstantiate caches components and wires the vehicle trigger. Init must supply the hit callback
 * and the preset before Spawn or Run. Run starts a coroutine that moves the hedgehog at moveSpeed
 * and snaps it to the ground with a downward raycast. When Stop clears the running flag, the
 * coroutine ends with a hop. A vehicle body hitting the damage collider plays the hit sound and
 * reports the hit, and the separate vehicle trigger makes a hit hop.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;

//================================================
namespace Obstacles.HedgehogsInternal
{
	public class HedgehogDamager : Poolable<HedgehogDamager>, IVehicleDamager
	{
		public const float kSize = 0.22f;
		//================================================
		private static readonly int kRunStateHash = Animator.StringToHash("Run");
		private static readonly int kIdleStateHash = Animator.StringToHash("Idle");
		//================================================

		//================================================
		[SerializeField]
		private Collider2D _collider = null;

		//================================================
		[SerializeField]
		private Animator _animator = null;
		//================================================

		//================================================
		[SerializeField]
		private HedgehogVehicleTrigger _vehicleTrigger = null;
		//================================================
		[Header("Audio")]
		[SerializeField]
		private BaseAudioClipPlayer _hitAudio = null;
		[SerializeField]
		private BaseAudioClipPlayer _hopAudio = null;
		//================================================
		private System.Action _onVehicleHit = null;
		//================================================
		private HedgehogsObstaclePreset _preset = null;
		//================================================
		private GameObject _gameObject = null;
		private Transform _transform = null;
		//================================================
		private static readonly Vector2 kRaycastOriginOffset = new Vector2(0f, 10f);
		private static readonly Vector2 kRaycastDirection = Vector2.down;
		private const float kRaycastDistance = 15f;
		/// <summary>
		/// Init fills this to accept only the Ground layer, so the surface raycast ignores all
		/// other layers.
		/// </summary>
		private ContactFilter2D _contactFilter = default;
		/// <summary>
		/// Preallocated buffer that Raycast writes into, up to 8 hits. SampleSurface reads only the
		/// first entry.
		/// </summary>
		private RaycastHit2D[] _hits = new RaycastHit2D[8];

		//================================================
		private Coroutine _runCoroutine = null;
		//================================================
		private Tween _hopTween = null;

		//================================================
		private float _size = 0f;

		//================================================
		private bool _isRunning = false;
		private bool _isHopping = false;
		//================================================

		public DamagerType damagerType
		{
			get { return DamagerType.Hedgehog; }
		}

		public DamagerGroup damagerGroup
		{
			get { return DamagerGroup.Single; }
		}

		Transform IVehicleDamager.transform
		{
			get { return transform; }
		}

		public bool isRunning
		{
			get { return _isRunning; }
		}

		//================================================

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (other.CompareTag("VehicleBody"))
			{
				// The collider is disabled first so that a vehicle is damaged only once; Spawn
				// enables it again.
				_collider.enabled = false;
				_hitAudio.Play();
				DelegateUtility.InvokeSafe(_onVehicleHit);
			}
		}

		//================================================

		public override void OnPop()
		{
			// Killing the hop tween in OnPush skips its completion callback, so the flag is
			// cleared here or Hop would refuse to run after reuse.
			_isHopping = false;
			_gameObject.SetActive(true);
		}

		public override void OnPush()
		{
			TweenUtility.KillSafe(_hopTween);
			// The field is passed by ref so that it is cleared and Run can start a fresh coroutine
			// after reuse.
			CoroutineUtility.StopCoroutineSafe(this, ref _runCoroutine);

			_gameObject.SetActive(false);
		}

		//================================================

		public override void OnInstantiate()
		{
			base.OnInstantiate();
			_gameObject = gameObject;
			_transform = transform;
			_vehicleTrigger.Init(OnVehicleTrigger);
		}

		public void Init(System.Action onVehicleHit, HedgehogsObstaclePreset preset)
		{
			_onVehicleHit = onVehicleHit;
			_preset = preset;
			_contactFilter = new ContactFilter2D();
			_contactFilter.SetLayerMask(SmartTagsAndLayers.Layers.Ground.Mask);
		}

		public virtual void Spawn(Vector2 position, float size)
		{
			_size = size;
			_transform.localPosition = position;
			// Size scales the hedgehog in X and Y, and Hop also uses it to scale the jump height.
			_transform.localScale = new Vector3(size, size, 1f);
			_collider.enabled = true;
		}

		public void DisableDamager()
		{
			_collider.enabled = false;
		}

		public void Run()
		{
			// A second Run while a run coroutine exists does nothing.
			if (null == _runCoroutine)
			{
				_runCoroutine = StartCoroutine(RunCoroutine());
			}
		}

		public void Stop()
		{
			// This only clears the flag. The coroutine sees it on its next frame, leaves the loop
			// and hops.
			_isRunning = false;
		}

		//================================================

		private void PlayRunAnimation()
		{
			var normalizedTime = RandomUtility.fromZeroToOne;
			_animator.Play(kRunStateHash, -1, normalizedTime);
		}

		/// <summary>
		/// Run passes no duration, so the negative-infinity default makes the loop untimed until
		/// Stop. With a duration of 2, the loop runs until timeSinceLevelLoad passes the start time
		/// plus 2.
		/// </summary>
		private IEnumerator RunCoroutine(float duration = float.NegativeInfinity)
		{
			PlayRunAnimation();
			_isRunning = true;

			bool isTimeLimited = duration >= 0f;
			var curTime = Time.timeSinceLevelLoad;
			var endTime = curTime + duration;
			while (_isRunning && (!isTimeLimited || curTime <= endTime))
			{
				var position = (Vector2)_transform.position;
				// The hedgehog moves left by moveSpeed units per second. For example, a speed of 3
				// at 0.02 s per frame shifts x by 0.06.
				position.x -= _preset.moveSpeed * Time.deltaTime;

				// When no ground is found in range, the hedgehog keeps its previous position for
				// this frame.
				if (SampleSurface(ref position))
				{
					_transform.position = position;
				}

				if (isTimeLimited)
				{
					curTime = Time.timeSinceLevelLoad;
				}

				yield return null;
			}

			// The flag must be false before Hop, which does nothing while the hedgehog is running.
			_isRunning = false;

			Hop(JumpType.Hop);

			_runCoroutine = null;
		}

		private bool SampleSurface(ref Vector2 point)
		{
			// The ray starts 10 units above the point and is cast 15 units down, so ground from 10
			// above to 5 below the point is found.
			var origin = point + kRaycastOriginOffset;
			var hitsCount = Physics2D.Raycast(origin, kRaycastDirection, _contactFilter, _hits, kRaycastDistance);
			if (hitsCount > 0)
			{
				var hit = _hits[0];
				point = hit.point;
				return true;
			}
			else
			{
				return false;
			}
		}

		protected void Hop(JumpType type)
		{
			// A hop already in progress, or an active run, blocks a new hop; the tween's
			// completion clears _isHopping.
			if (_isHopping || _isRunning)
			{
				return;
			}

			_animator.Play(kIdleStateHash);
			_isHopping = true;
			float endValue = _transform.localPosition.y;
			HedgehogsObstaclePreset.JumpData jumpData;
			switch (type)
			{
				// Any unlisted type falls back to the hit jump.
				default:
				case JumpType.Hit:
				{
					jumpData = _preset.hitJump;
					_hitAudio.Play();
					break;
				}
				case JumpType.Hop:
				{
					jumpData = _preset.hopJump;
					_hopAudio.Play();
					break;
				}
			}
			// Height and duration scale with size. For example, heightFactor 2, size 0.5 and speed
			// 4 give a rise of 1 over 0.25 s.
			var heightFactor = jumpData.heightFactor * _size;
			endValue += heightFactor;
			var duration = heightFactor / jumpData.speed;
			_hopTween = _transform.DOLocalMoveY(endValue, duration)
				.SetEase(jumpData.curve)
				.OnComplete(() =>
				{
					_isHopping = false;
				});
		}

		private void OnVehicleTrigger()
		{
			Hop(JumpType.Hit);
		}

		//================================================

		protected enum JumpType
		{
			Hit = 0,
			Hop = 1,
		}
	}
}
