/*
 * Drives a boss that chases the player's vehicle along the x axis through a small state machine.
 * Init pulls camera, path and obstacle dependencies from the race manager, wires the tongues and
 * subscribes to vehicle and attack-trigger events. After a Reveal call sets _isMoving, LateUpdate
 * picks a destination x for the current state, moves toward it with smoothed speed while following
 * the path height, detects arrival, and drives the walk animation. Attack triggers accepted in
 * Normal start coroutines that clear obstacles, drive animator flags and tongues, and raise
 * onTongue, onCunning and onMiss. A vehicle crash starts a coroutine that tweens speed down and
 * fires the Stop trigger.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;
using SC.Math;



public class GiantBoss : MonoBehaviour
{
	#region Properties

	enum State
	{
		Normal,
		Cunning,
		Approaching,
		Stopping,
		Stopped,
		Leaving
	}

	/// <summary>
	/// Min is used while the boss is ahead of its destination and max while behind it. Stopping and
	/// Leaving fall through to the normal range.
	/// </summary>
	FloatRange speedRange
	{
		get
		{
			switch (_state)
			{
				case State.Cunning: return _cunningSpeedRange;
				case State.Approaching: return _approachingSpeedRange;
				case State.Stopped: return _stoppedSpeedRange;
				case State.Normal:
				default: return _normalSpeedRange;
			}
		}
	}

	/// <summary>
	/// Write-only. Assigning it updates the head-turn bool and runs UpdateState at once, so the
	/// arrival flag clears on any change. Writing _state directly skips the head-turn update.
	/// </summary>
	State state
	{
		set
		{
			_state = value;
			UpdateHeadTurn();
			UpdateState();
		}
	}

	#endregion




	#region Class

	/// <summary>
	/// Keeps a coroutine suspended until the owner's _isDestinationReached becomes true. The boss
	/// creates one instance and exposes it through destinationWait.
	/// </summary>
	public class DestinationWait : CustomYieldInstruction
	{
		#region Properties

		public override bool keepWaiting { get { return !_owner._isDestinationReached; } }

		#endregion

		#region Main

		public DestinationWait (GiantBoss owner)
		{
			_owner = owner;
		}

		#endregion




		#region Internal

		#region Members

		GiantBoss _owner;

		#endregion

		#endregion
	}

	#endregion




	#region Events

	public event System.Action onMiss;
	public event System.Action onTongue;
	public event System.Action onCunning;

	#endregion




	#region Members

	//
	// Constants
	//

	const string kTongueIdleBehaviourName = "TongueIdle";
	const State kStartState = State.Approaching;

	//
	// Configuratio
	//

	[Header("Main")]

	[SerializeField]
	Animator _animator;

	[Header("Attacks")]

	[SerializeField]
	GiantPierceTongue _pierceTongue;
	[SerializeField]
	GiantSpankTongue _spankTongue;
	[SerializeField]
	GiantCrawlTongue _crawlTongue;

	[Header("Behaviour")]

	[SerializeField]
	float _heightSmooth = 0.8f;
	[SerializeField]
	float _speedSmooth = 0.32f;
	/// <summary>
	/// Share of the previous filtered distance kept each frame. At 0.9 the fresh distance
	/// contributes only 10%.
	/// </summary>
	[SerializeField, Range(0f, 1f)]
	float _filteredDistanceSmoothing = 0.9f;
	/// <summary>
	/// Half-width of the arrival band around the destination, in world units.
	/// </summary>
	[SerializeField]
	float _locationPointThreshold = 0.05f;
	[SerializeField]
	float _stoppingDuration = 1f;
	[SerializeField]
	Ease _stoppingEasing = Ease.OutCirc;
	[SerializeField]
	float _cunningDelay = 1f;
	[SerializeField]
	float _stepEffectFadeOutDuration = 2f;

	[Header("Audio")]

	[SerializeField]
	BaseAudioClipPlayer _stepAudio;

	[Header("Offsets")]

	[SerializeField]
	float _vehicleOffset = -0.5f;
	[SerializeField]
	float _edgeOffset = -4f;
	[SerializeField]
	float _revealIntroOffset = -8f;
	[SerializeField]
	float _revealUsualOffset = 4f;

	[Header("Speed")]

	[SerializeField]
	FloatRange _normalSpeedRange = new FloatRange(-0.8f, 1.25f);
	[SerializeField]
	FloatRange _approachingSpeedRange = new FloatRange(1f, 1.5f);
	[SerializeField]
	FloatRange _cunningSpeedRange = new FloatRange(-0.5f, 1f);
	[SerializeField]
	FloatRange _stoppedSpeedRange = new FloatRange(-0.5f, 1.2f);

	[Header("Animation")]

	[SerializeField]
	FloatRange _walkSpeedRange = new FloatRange(0.5f, 1.5f);
	[SerializeField]
	FloatRange _walkSpeedBaseRange = new FloatRange(0.5f, 2.5f);

	[Header("CameraShake")]

	[SerializeField]
	Vector2 _shakeMaxForce = new Vector2(0.01f, 0.04f);
	[SerializeField]
	int _shakeAmount = 5;
	[SerializeField]
	float _shakeDuration = 0.25f;
	/// <summary>
	/// This range is reversed and is mapped onto kShakeFactorRange, so a smaller camera distance
	/// yields a larger shake factor.
	/// </summary>
	[SerializeField]
	FloatRange _shakeDistanceRange = new FloatRange(8f, 2f);
	/// <summary>
	/// The value that FadeOutStepEffects brings _shakeFactor to. Every later step shake is scaled
	/// by it.
	/// </summary>
	[SerializeField]
	float _shakeEndFactor = 0.25f;

	[Header("Debug")]

	[SerializeField]
	bool _isMoving;
	[SerializeField, ReadOnly]
	float _prevSpeed;

	// Mapped properties
	static readonly int kWalkSpeedFloatHash = Animator.StringToHash("WalkSpeed");
	static readonly int kIsCunningBoolHash = Animator.StringToHash("IsCunning");
	static readonly int kIsHeadTurnedBoolHash = Animator.StringToHash("IsHeadTurned");
	static readonly int kIsTongueShownBoolHash = Animator.StringToHash("IsTongueShown");
	static readonly int kStopTriggerHash = Animator.StringToHash("Stop");
	static FloatRange kShakeFactorRange = new FloatRange(0f, 1f);

	// Components
	Transform _transform;
	Transform _targetTransform;
	Transform _cameraTransform;
	DestinationWait _destinationWait;

	// Dependencies
	BaseVehicleController _vehicle;
	WunderCameraAnchors _anchors;
	WunderCameraExtra.WunderCameraShaker _cameraShaker;
	ObstacleGenerator _obstacleGenerator;
	BasePathGenerator _path;

	// State
	Tween _stepEffectsTween;

	State _state = State.Approaching;
	State _prevState = State.Approaching;

	// Attacks
	bool _isTongueShown;

	// Destination
	bool _isDestinationReached;
	/// <summary>
	/// The previous destination is kept so UpdatePosition can estimate how fast the destination
	/// moves.
	/// </summary>
	float _destination;
	float _prevDestination;
	/// <summary>
	/// Speed multiplier that StoppingCoroutine tweens to 0.
	/// </summary>
	float _speedFactor = 1f;
	float _shakeFactor = 1f;

	// Speed
	float _speedDamp;
	float _baseSpeed;

	// Position
	float _prevDistance;
	/// <summary>
	/// Signed and smoothed: positive when the destination lies at a greater x than the boss.
	/// </summary>
	float _filteredDistance;

	#endregion




	#region Main

	#region MonoBehaviour

	/// <summary>
	/// Creates the wait object so destinationWait is usable even before Init.
	/// </summary>
	protected GiantBoss ()
	{
		_destinationWait = new DestinationWait(this);
	}

	#pragma warning disable IDE0051
	#pragma warning disable IDE0060

	void OnDestroy ()
	{
		_stepEffectsTween.KillSafe();
		Unsubscribe();
	}

	/// <summary>
	/// Nothing runs until a Reveal method sets _isMoving. The destination is refreshed first so
	/// UpdatePosition and UpdateLocation act on this frame's target.
	/// </summary>
	void LateUpdate ()
	{
		if (!_isMoving)
		{
			return;
		}

		UpdateDestination();
		UpdateState();
		UpdatePosition();
		UpdateLocation();
		UpdateAnimationSpeed();
	}

	#pragma warning restore IDE0060
	#pragma warning restore IDE0051

	#endregion

	#region BaseAPI

	/// <summary>
	/// Must run before any Reveal call. _baseSpeed is the vehicle's normal speed, so the speed
	/// ranges act as multipliers of it.
	/// </summary>
	public void Init (BaseVehicleController vehicle)
	{
		_transform = transform;
		_vehicle = vehicle;
		_targetTransform = vehicle.chuDriver.transform;
		_baseSpeed = vehicle.normalSpeed;

		var raceManager = BaseRaceManager.I;
		var camera = raceManager.camera;
		_anchors = camera.anchors;
		_cameraShaker = camera.shaker;
		_cameraTransform = camera.transform;
		_path = raceManager.worldBuilder.surfacePathGenerator.master;
		_obstacleGenerator = raceManager.worldBuilder.obstacleGenerator;

		InitStateBehaviours();
		InitTongues();
		Subscribe();
	}

	/// <summary>
	/// The non-instant path tweens _shakeFactor over _stepEffectFadeOutDuration. The tween is
	/// stored so OnDestroy can kill it.
	/// </summary>
	public void FadeOutStepEffects (bool instant = false)
	{
		if (instant)
		{
			_shakeFactor = _shakeEndFactor;
		}
		else
		{
			var sequence = DOTween.Sequence();
			sequence.Insert(0f, DOTween.To(() => _shakeFactor, x => _shakeFactor = x, _shakeEndFactor, _stepEffectFadeOutDuration));
			_stepEffectsTween = sequence;
		}
	}

	/// <summary>
	/// Places the boss 8 units left of the camera's left anchor with the defaults, out of view, and
	/// lets it approach.
	/// </summary>
	public void RevealBehind ()
	{
		var position = _anchors[WunderCamera.Anchor.Left];
		position.x += _revealIntroOffset;
		_transform.position = position;

		state = State.Approaching;
		_isMoving = true;
	}

	/// <summary>
	/// Places the boss 4 units ahead of the driver with the step shake already at its end factor.
	/// </summary>
	public void RevealClose ()
	{
		FadeOutStepEffects(true);

		var position = _targetTransform.position;
		position.x += _revealUsualOffset;
		_transform.position = position;

		state = State.Approaching;
		_isMoving = true;
	}

	/// <summary>
	/// Leaving sends the destination to the screen edge. The spank and crawl coroutines check for
	/// Leaving after each wait and stop.
	/// </summary>
	public void Leave ()
	{
		state = State.Leaving;
		_pierceTongue.Cancel();
		_spankTongue.Cancel();
		_crawlTongue.Cancel();
	}

	public DestinationWait destinationWait { get { return _destinationWait; } }

	#endregion

	#region Destination

	/// <summary>
	/// Normal and Approaching follow the driver 0.5 units behind. Stopping, Cunning and Leaving
	/// head 4 units left of the camera's left border. Stopped keeps the last destination, so its
	/// estimated velocity becomes zero.
	/// </summary>
	void UpdateDestination ()
	{
		float leftBorder = _anchors[WunderCamera.Anchor.Left].x;
		_prevDestination = _destination;

		switch (_state)
		{
			case State.Normal:
			case State.Approaching:
				_destination = _targetTransform.position.x + _vehicleOffset;
				break;

			case State.Stopping:
			case State.Cunning:
			case State.Leaving:
				_destination = leftBorder + _edgeOffset;
				break;

			case State.Stopped:
			default:
				break;
		}
	}

	/// <summary>
	/// Arrival happens when the filtered distance enters the band or changes sign. For example,
	/// with a previous value of 0.3 and a current value of −0.2, the crossing counts. Leaving the
	/// ±threshold band clears the flag again. An exact 0 triggers nothing.
	/// </summary>
	private void UpdateLocation ()
	{
		if (_isDestinationReached)
		{
			if (_filteredDistance > _locationPointThreshold || _filteredDistance < -_locationPointThreshold)
			{
				_isDestinationReached = false;
				return;
			}
		}
		else
		{
			if (_filteredDistance > 0f)
			{
				if (_prevDistance < 0f || _filteredDistance <= _locationPointThreshold)
				{
					OnDestinationReach();
				}
			}

			if (_filteredDistance < 0f)
			{
				if (_prevDistance > 0f || _filteredDistance >= -_locationPointThreshold)
				{
					OnDestinationReach();
				}
			}
		}
	}

	void UpdateState ()
	{
		if (_prevState != _state)
		{
			_prevState = _state;
			_isDestinationReached = false;
		}
	}

	/// <summary>
	/// The head is turned only in Approaching.
	/// </summary>
	void UpdateHeadTurn ()
	{
		bool isHeadTurned = _state == State.Approaching;
		_animator.SetBool(kIsHeadTurnedBoolHash, isHeadTurned);
	}

	/// <summary>
	/// The only transition made on arrival is Approaching to Normal, which makes attacks possible.
	/// Other states stay as they are.
	/// </summary>
	void UpdateNextState ()
	{
		var state = _state;

		switch (state)
		{
			case State.Approaching:
			{
				this.state = State.Normal;
				break;
			}
		}
	}

	void OnDestinationReach ()
	{
		_isDestinationReached = true;
		UpdateNextState();
	}

	#endregion

	#region Position

	/// <summary>
	/// Zero deltaTime is skipped because it divides the destination velocity. The predicted
	/// destination extrapolates one frame ahead (2·dest − prevDest). A predicted distance of 0
	/// gives a multiplier of 1, matching the vehicle's speed. As the gap grows to 0.25 behind, the
	/// multiplier rises to the range max (1.25 normally); ahead, it drops to the min. Smoothing
	/// time shrinks to 0 as the gap reaches 0.25, so large gaps react instantly. Height keeps 80%
	/// of the current y and takes 20% from the path sample.
	/// </summary>
	void UpdatePosition ()
	{
		float deltaTime = Time.deltaTime;

		if (deltaTime <= 0f)
		{
			return;
		}

		if (_state == State.Stopped)
		{
			return;
		}

		float posX = _transform.position.x;
		float destinationVelocity = (_destination - _prevDestination) / deltaTime;
		float predictedDestination = _destination + destinationVelocity * deltaTime;
		float predictedDistance = predictedDestination - posX;
		float distance = _destination - posX;
		_prevDistance = _filteredDistance;
		_filteredDistance = Mathf.Lerp(distance, _filteredDistance, _filteredDistanceSmoothing);

		var speedRange = this.speedRange;
		float speed = 0f;

		if (posX <= predictedDestination)
		{
			speed = predictedDistance.LerpClamp(0f, 0.25f, 1f, speedRange.max);
		}
		else
		{
			speed = predictedDistance.LerpClamp(-0.25f, 0f, speedRange.min, 1f);
		}

		speed *= _baseSpeed * _speedFactor;

		float smooth = (1f - Mathf.Clamp01(Mathf.Abs(predictedDistance / 0.25f))) * _speedSmooth;
		_prevSpeed = _prevSpeed.SmoothDamp(speed, ref _speedDamp, smooth, float.PositiveInfinity);

		var position = _transform.position;
		position.x += _prevSpeed * deltaTime;

		var samplePosition = (Vector2)position;
		_path.SampleDeep(ref samplePosition, true);
		position.y = Mathf.Lerp(samplePosition.y, position.y, _heightSmooth);

		_transform.position = position;
	}

	#endregion

	#region AnimationSpeed

	/// <summary>
	/// Maps the actual speed from 0.5–2.5 onto an animator walk speed of 0.5–1.5.
	/// </summary>
	void UpdateAnimationSpeed ()
	{
		float walkSpeed = _prevSpeed.LerpClamp(_walkSpeedBaseRange, _walkSpeedRange);
		_animator.SetFloat(kWalkSpeedFloatHash, walkSpeed);
	}

	#endregion

	#region Action

	/// <summary>
	/// Sets _state directly, so the head-turn bool keeps its value. The Stop trigger fires once the
	/// tween has halved _speedFactor.
	/// </summary>
	IEnumerator StoppingCoroutine ()
	{
		_state = State.Stopping;

		DOTween.To(() => _speedFactor, x => _speedFactor = x, 0f, _stoppingDuration)
			.SetEase(_stoppingEasing);

		while (_speedFactor > 0.5f)
		{
			yield return null;
		}

		_animator.SetTrigger(kStopTriggerHash);
	}

	void OnFail ()
	{
		StartCoroutine(StoppingCoroutine());
	}

	/// <summary>
	/// Only Crashed and AlmostStuck start the stop.
	/// </summary>
	void OnVehicleStateChanged (VehicleState vehicleState)
	{
		switch (vehicleState)
		{
			case VehicleState.Crashed:
			case VehicleState.AlmostStuck:
			{
				OnFail();
				break;
			}
		}
	}

	/// <summary>
	/// Passed to every tongue in InitTongues. It re-enables the obstacle generation that
	/// DisableObstacles turned off.
	/// </summary>
	void OnAttackRelease ()
	{
		_obstacleGenerator.enabled = true;
	}

	/// <summary>
	/// Triggers are ignored in every state except Normal.
	/// </summary>
	void OnAttackTrigger (GiantBaseTongue.Type type)
	{
		var state = _state;

		switch (state)
		{
			case State.Normal:
			{
				switch (type)
				{
					case GiantBaseTongue.Type.Pierce:
					{
						StartCoroutine(AttackWithPierce());
						break;
					}

					case GiantBaseTongue.Type.Spank:
					{
						StartCoroutine(AttackWithSpank());
						break;
					}

					case GiantBaseTongue.Type.Crawl:
					{
						StartCoroutine(AttackWithCrawl());
						break;
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Waits for the TongueIdle animator state to report the tongue shown, then for the tongue's
	/// own attackWait, before attacking. The state stays Normal throughout.
	/// </summary>
	IEnumerator AttackWithPierce ()
	{
		DisableObstacles();

		onTongue.InvokeSafe();
		_animator.SetBool(kIsTongueShownBoolHash, true);
		while (!_isTongueShown)
		{
			yield return null;
		}

		var tongue = _pierceTongue;
		yield return tongue.attackWait;

		tongue.Attack();
		var wait = tongue.wait;
		yield return wait;

		_animator.SetBool(kIsTongueShownBoolHash, false);
		if (tongue.hasMissed)
		{
			onMiss.InvokeSafe();
		}
	}

	/// <summary>
	/// Cunning moves the destination to the left edge. The attack waits for arrival there, and
	/// Approaching then brings the boss back to the vehicle. Each wait is followed by a Leaving
	/// check so Leave can abort.
	/// </summary>
	IEnumerator AttackWithSpank ()
	{
		DisableObstacles();

		onCunning.InvokeSafe();
		_animator.SetBool(kIsCunningBoolHash, true);

		yield return new WaitForSeconds(_cunningDelay);

		if (_state == State.Leaving)
		{
			yield break;
		}

		state = State.Cunning;
		while (!_isDestinationReached)
		{
			yield return null;
		}

		if (_state == State.Leaving)
		{
			yield break;
		}

		var tongue = _spankTongue;
		tongue.Attack();

		var wait = tongue.wait;
		yield return wait;

		if (_state == State.Leaving)
		{
			yield break;
		}

		state = State.Approaching;
		_animator.SetBool(kIsCunningBoolHash, false);
		if (tongue.hasMissed)
		{
			onMiss.InvokeSafe();
		}
	}

	/// <summary>
	/// Same sequence as the spank attack, using the crawl tongue.
	/// </summary>
	IEnumerator AttackWithCrawl ()
	{
		DisableObstacles();

		onCunning.InvokeSafe();
		_animator.SetBool(kIsCunningBoolHash, true);

		yield return new WaitForSeconds(_cunningDelay);

		if (_state == State.Leaving)
		{
			yield break;
		}

		state = State.Cunning;
		while (!_isDestinationReached)
		{
			yield return null;
		}

		if (_state == State.Leaving)
		{
			yield break;
		}

		var tongue = _crawlTongue;
		tongue.Attack();

		var wait = tongue.wait;
		yield return wait;

		if (_state == State.Leaving)
		{
			yield break;
		}

		state = State.Approaching;
		_animator.SetBool(kIsCunningBoolHash, false);
		if (tongue.hasMissed)
		{
			onMiss.InvokeSafe();
		}
	}

	#endregion

	#region Obstacles

	/// <summary>
	/// Cancels obstacles more than 0.5 units past the right camera edge, and keeps generation off
	/// until OnAttackRelease.
	/// </summary>
	void DisableObstacles ()
	{
		float offset = 0.5f;
		BaseObstacle.CancelAllAfter(_anchors[WunderCamera.Anchor.Right].x + offset, true);
		_obstacleGenerator.enabled = false;
	}

	#endregion

	#region Shake

	/// <summary>
	/// Shakes harder the closer the boss is to the camera, scaled further by _shakeFactor.
	/// </summary>
	void ShakeCamera ()
	{
		float distance = Mathf.Abs(_cameraTransform.position.x - _transform.position.x);
		float factor = distance.LerpClamp(_shakeDistanceRange, kShakeFactorRange) * _shakeFactor;
		var force = _shakeMaxForce * factor;
		_cameraShaker.Shake(force, _shakeAmount, _shakeDuration, 15f, 0f, false, false);
	}

	#endregion

	#region Callbacks

	#pragma warning disable IDE0051

	/// <summary>
	/// Called by an animation event on each footstep.
	/// </summary>
	void AnimEvent_OnStep ()
	{
		ShakeCamera();
	}

	#pragma warning restore IDE0051

	#endregion

	#region Init

	void InitTongues ()
	{
		_pierceTongue.Init(OnAttackRelease);
		_spankTongue.Init(OnAttackRelease);
		_crawlTongue.Init(OnAttackRelease);
	}

	/// <summary>
	/// Links the TongueIdle behaviour's enter and exit to _isTongueShown, which AttackWithPierce
	/// polls.
	/// </summary>
	void InitStateBehaviours ()
	{
		var behaviours = _animator.GetBehaviours<EnterExitStateAnimatorBehaviour>();
		foreach (var behaviour in behaviours)
		{
			string name = behaviour.behaviourName;

			switch (name)
			{
				case kTongueIdleBehaviourName:
				{
					behaviour.Init(() => _isTongueShown = true, () => _isTongueShown = false);
					break;
				}
			}
		}
	}

	#endregion

	#region Subscriptions

	void Subscribe ()
	{
		_vehicle.onStateChanged += OnVehicleStateChanged;
		GiantBossAttackTrigger.onTrigger += OnAttackTrigger;
	}

	/// <summary>
	/// _vehicle is null if the object is destroyed before Init. The static event is always detached
	/// so it doesn't keep calling a destroyed boss.
	/// </summary>
	void Unsubscribe ()
	{
		if (_vehicle != null)
		{
			_vehicle.onStateChanged -= OnVehicleStateChanged;
		}

		GiantBossAttackTrigger.onTrigger -= OnAttackTrigger;
	}

	#endregion

	#endregion
}
