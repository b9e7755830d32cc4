/*
 * Runs a single-instance quest obstacle in which a vehicle that drives into a trigger gets a wire
 * attached, drags it, and must reach a socket that appears ahead. OnTrigger starts Grab, which
 * activates the transformer and starts three coroutines: one pins the wire end to the vehicle, one
 * eases the wire's middle points toward the ground, and one grows the hang force while the vehicle
 * covers the begin-offset distance. After that, the wire begin follows the vehicle, and a socket
 * and a pooled billboard are placed beyond the right camera edge. Connecting through the socket
 * passes the quest, while the socket's miss trigger or one of four vehicle failure states tears
 * the wire instead. The static _isSpawned flag limits the quest to one live instance, and OnPush
 * stops the stored coroutines and restores the parts.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using SC.Math;
using System.Collections;
using UnityEngine;

using Race.Consts;
using Quests.BillboardsInternal;

namespace Quests
{
	using static CoroutineUtility;
	public class BillboardsQuest : BaseQuestObstacle
	{
		[SerializeField]
		private BillboardsTransformerVehicleTrigger _transformerTrigger;
		[SerializeField]
		private BillboardsTransformer _transformer;
		[SerializeField]
		private BillboardsWire _wire;
		[SerializeField]
		private BillboardsWireConnector _connector;
		[SerializeField]
		private BillboardsWireSocket _socket;
		[SerializeField]
		private BillboardsPreset _preset;
		[SerializeField]
		private BaseAudioClipPlayer _wireTearAudio;

		private GameObject _gameObject;
		private System.Action _onTriggerCallback;
		private STR_Manager _manager;
		private WunderCameraAnchors _anchors;
		private BasePathGenerator _surfacePathGenerator;
		private Transform _vehicleTransform;
		private BillboardsPool _pool;
		private BillboardsBaseBillboard _billboard;

		private Coroutine _beginMoveCoroutine;
		private Coroutine _endMoveCoroutine;
		private Coroutine _wireExtensionCoroutine;
		private Coroutine _wireTensionCoroutine;
		private Coroutine _wireShakingCoroutine;
		private Coroutine _wireTearingCoroutine;
		private Coroutine _updateWireHeightCoroutine;
		private Coroutine _scheduledSocketCoroutine;
		private Coroutine _grabCoroutine;

		/// <summary>
		/// _isGrabbed and _isConnected together decide whether a vehicle failure state tears the
		/// wire: only when grabbed and not yet connected.
		/// </summary>
		private bool _isGrabbed;
		private bool _isConnected;
		/// <summary>
		/// Marks the instance whose OnSpawn actually set _isSpawned, so that only that instance
		/// clears the flag in Recycle.
		/// </summary>
		private bool _isLive;

		/// <summary>
		/// Shared by every instance: set by the first successful OnSpawn and cleared by that
		/// instance's Recycle or by any OnDestroy. It blocks canGenerate and makes later OnSpawn
		/// calls recycle at once.
		/// </summary>
		private static bool _isSpawned;

		private static readonly Vector3 kForward = Vector3.forward;
		private static readonly Quaternion kDefaultRotation = Quaternion.identity;

		public override QuestName questName { get { return QuestName.ST_Billboards; } }
		public override bool canGenerate { get { return !_isSpawned && base.canGenerate; } }

		protected override void OnDestroy()
		{
			base.OnDestroy();

			_isSpawned = false;
		}
		public override void OnInstantiate()
		{
			base.OnInstantiate();

			_gameObject = gameObject;

			InitManager();
			InitPathGenerator();
			InitTrigger();
			InitCamera();
			InitParts();
			InitPool();
		}
		public override void OnPop()
		{
			base.OnPop();

			Subscribe();
		}
		public override void OnPush()
		{
			base.OnPush();

			StopCoroutines();

			// Coroutines are stopped before the socket and transformer are restored, so nothing
			// writes to them after the restore.
			_socket.Restore();
			_transformer.Restore();

			_gameObject.SetActive(false);

			Unsubscribe();
		}
		public override void OnSpawn(Vector2 point)
		{
			// A second instance spawning while one is live is recycled without running
			// base.OnSpawn. Its _isLive is false, so its Recycle leaves _isSpawned set.
			if (_isSpawned)
			{
				base.Recycle();
				return;
			}

			base.OnSpawn(point);

			_isSpawned = true;
			_isLive = true;
			_isGrabbed = false;
			_isConnected = false;
			_billboard = null;
			_passTrigger.state = true;

			_gameObject.SetActive(true);

			// Re-enabled on every spawn. Grab turns it off for the drag, OnConnect turns it back
			// on, and a failure tear turns it off.
			_recyclerSlave.state = true;

			_connector.Spawn();
			_wire.Restore();
		}
		/// <summary>
		/// Entering reports Ignored and exiting reports Failure; both are sent to the informer.
		/// Grab switches off the enter part and OnConnect switches off the exit part.
		/// </summary>
		public override void OnPassTrigger(ObstaclePassTriggerState state)
		{
			switch (state)
			{
				case ObstaclePassTriggerState.Enter:
					_passState = QuestObstaclePassState.Ignored;
					break;

				case ObstaclePassTriggerState.Exit:
					_passState = QuestObstaclePassState.Failure;
					break;
			}

			QuestObstaclePassInformer.InformOnPass(this);
		}
		public override void Recycle()
		{
			base.Recycle();

			// Only the live one frees the place: one the generator hands back unspawned (CanSpawn, another live) leaves it.
			_isSpawned &= !_isLive;
			_isLive = false;
		}

		private void InitTrigger()
		{
			_transformerTrigger.Init(OnTrigger);
		}
		private void InitPathGenerator()
		{
			var world = UnitySemiSingleton<BaseRaceManager>.I.worldBuilder;
			_surfacePathGenerator = world.surfacePathGenerator;
		}
		private void InitCamera()
		{
			var camera = UnitySemiSingleton<BaseRaceManager>.I.camera;
			_anchors = camera.anchors;
		}
		private void InitParts()
		{
			_socket.Init(OnConnect);
			_connector.Init();
			_wire.Init();

			_socket.missTrigger.Init(OnMissTrigger);
		}
		private void InitManager()
		{
			_manager = UnitySemiSingleton<BaseRaceManager>.I as STR_Manager;
		}
		private void InitPool()
		{
			_pool = _manager.InitBillboardsPool();
		}

		/// <summary>
		/// The end follower and height smoothing start at once, while the begin follower and socket
		/// scheduling wait for ExtendWire to finish. Until then the wire begin stays where it was.
		/// </summary>
		private IEnumerator Grab()
		{
			_isGrabbed = true;

			_recyclerSlave.state = false;

			_passTrigger.enter.state = false;

			// transformer activate + move begin
			_transformer.Activate();
			_endMoveCoroutine = StartCoroutine(MoveWireEnd());
			_updateWireHeightCoroutine = StartCoroutine(UpdateWireHeight());

			_wireExtensionCoroutine = StartCoroutine(ExtendWire());

			// wait wire extension
			yield return _wireExtensionCoroutine;

			_beginMoveCoroutine = StartCoroutine(MoveWireBegin());
			_scheduledSocketCoroutine = StartCoroutine(ScheduledSpawnSocket());
		}
		/// <summary>
		/// Only the y of the wire begin is smoothed; x is the vehicle x plus beginOffset.x, taken
		/// directly. The factor 1 - smoothFactor^dt keeps the easing frame-rate independent: with
		/// smoothFactor 0.01 the total blend after one second is 0.99, however the frames split
		/// that second.
		/// </summary>
		private IEnumerator MoveWireBegin()
		{
			var begin = _wire.begin;
			var beginOffset = _preset.beginOffset;
			var smoothFactor = _preset.wireBeginSmoothFactor;

			while (true)
			{
				var beginPoint = (Vector2)_vehicleTransform.position;
				var currentY = begin.position.y;

				beginPoint.x += beginOffset.x;
				// The point is sampled against the surface path before the y offset is added, so
				// the offset is measured from the sampled result.
				_surfacePathGenerator.SampleDeep(ref beginPoint, true);
				beginPoint.y += beginOffset.y;

				var delta = Time.deltaTime;
				var factor = 1.0f - Mathf.Pow(smoothFactor, delta);
				var smoothY = Mathf.Lerp(currentY, beginPoint.y, factor);

				beginPoint.y = smoothY;

				begin.position = beginPoint;

				yield return null;
			}
		}
		/// <summary>
		/// The end offset is rotated by the vehicle's z angle, and the end gets the same rotation,
		/// so the end stays fixed relative to the vehicle body as it tilts.
		/// </summary>
		private IEnumerator MoveWireEnd()
		{
			var end = _wire.end;
			var endOffset = _preset.endOffset;

			while (true)
			{
				var angle = _vehicleTransform.eulerAngles.z;

				var endPoint = (Vector2)_vehicleTransform.position;
				endPoint += endOffset.Rotate(angle);

				end.position = endPoint;
				end.rotation = Quaternion.AngleAxis(angle, kForward);

				yield return null;
			}
		}
		/// <summary>
		/// The hang force rises in proportion to the distance travelled. For example, with
		/// beginOffset.x = -4 and a start at x = 10, the loop runs until x reaches 14, and at x =
		/// 12 the force is half of wireHangForce. If beginOffset.x is zero or positive, pathLength
		/// is not positive and the loop does not run.
		/// </summary>
		private IEnumerator ExtendWire()
		{
			var wireHangForce = _preset.wireHangForce;
			var beginPositionOffset = _preset.beginOffset.x;
			var pathLength = -beginPositionOffset;
			var currPosition = _vehicleTransform.position.x;
			var startPosition = currPosition;
			var endPosition = startPosition + pathLength;

			while (currPosition < endPosition)
			{
				currPosition = _vehicleTransform.position.x;

				var positionFactor = (currPosition - startPosition) / pathLength;
				var force = wireHangForce * positionFactor;

				_wire.force = force;

				yield return null;
			}
		}
		/// <summary>
		/// Waits until the vehicle has moved a random distance drawn from socketSpawnDelayRange. It
		/// then tries to place the socket at the right camera edge, and the billboard is spawned
		/// only after the socket has been placed.
		/// </summary>
		private IEnumerator ScheduledSpawnSocket()
		{
			var spawnDistance = _preset.socketSpawnDelayRange.Random();
			var currPosition = _vehicleTransform.position.x;
			var endPosition = currPosition + spawnDistance;

			while (currPosition < endPosition)
			{
				currPosition = _vehicleTransform.position.x;
				yield return null;
			}
			while (true)
			{
				var camera = _anchors[WunderCamera.Anchor.Right].x;
				if (TrySpawnSocket(camera))
				{
					SpawnBillboard(camera);
					break;
				}
				// A failed attempt waits six frames in total (five here plus one below) before
				// sampling again at the camera's new edge.
				for (var i = 0; i < 5; ++i)
					yield return null;
				yield return null;
			}
		}
		/// <summary>
		/// Blends the force linearly from its current value toward zero. For example, a force of 10
		/// over a strainDuration of 0.5 gives 5 at 0.25 seconds.
		/// </summary>
		private IEnumerator StrainWire(BillboardsPreset.WireTearing tearing)
		{
			var wireStrainDuration = tearing.strainDuration;
			var startForce = _wire.force;
			var time = 0.0f;

			while (time < wireStrainDuration)
			{
				var factor = time / wireStrainDuration;

				_wire.force = Mathf.Lerp(startForce, 0.0f, factor);

				time += Time.deltaTime;

				yield return null;
			}
		}
		/// <summary>
		/// The force swings between +wireShakeForce and -wireShakeForce, and wireShakeSpeed scales
		/// the sine's argument per second of elapsed time.
		/// </summary>
		private IEnumerator ShakeWire(BillboardsPreset.WireTearing tearing)
		{
			var wireShakeDuration = tearing.shakeDuration;
			var wireShakeForce = _preset.wireShakeForce;
			var wireShakeSpeed = _preset.wireShakeSpeed;
			var time = 0.0f;

			while (time < wireShakeDuration)
			{
				_wire.force = Mathf.Sin(time * wireShakeSpeed) * wireShakeForce;

				time += Time.deltaTime;

				yield return null;
			}
		}
		/// <summary>
		/// Runs the strain, then the shake, then the snap. The follow coroutines are stopped only
		/// after shaking, so the wire keeps tracking the vehicle until the snap begins.
		/// </summary>
		private IEnumerator Tear(BillboardsPreset.WireTearing tearing)
		{
			_wireTensionCoroutine = StartCoroutine(StrainWire(tearing));

			yield return _wireTensionCoroutine;

			_wireShakingCoroutine = StartCoroutine(ShakeWire(tearing));

			yield return _wireShakingCoroutine;

			CoroutineUtility.StopCoroutineSafe(this, ref _beginMoveCoroutine);
			CoroutineUtility.StopCoroutineSafe(this, ref _endMoveCoroutine);

			_wireTearAudio.Play();

			var begin = _wire.begin;
			var end = _wire.end;

			var beginPosition = begin.position;
			var endPosition = end.position;

			var wireLength = (endPosition - beginPosition).magnitude;
			var speed = tearing.tearSpeed;
			// The snap lasts wireLength / tearSpeed seconds while the end slides back to the
			// begin. For example, a 6-unit wire at speed 12 takes 0.5 seconds.
			var duration = wireLength / speed;
			var time = 0.0f;

			while (time < duration)
			{
				var factor = time / duration;
				
				end.position = Vector3.Lerp(endPosition, beginPosition, factor);

				time += Time.deltaTime;

				yield return null;
			}
		}
		private IEnumerator UpdateWireHeight()
		{
			while (true)
			{
				UpdateWirePointsHeight();
				yield return null;
			}
		}
		/// <summary>
		/// A failure picks fastTearing and switches off the recycler slave. A miss picks
		/// normalTearing and calls Recycle itself once the tear has finished. The connector is
		/// switched off at once in both cases.
		/// </summary>
		private IEnumerator ScheduleTearAndRecycle(bool isOnFail)
		{
			var tearing = isOnFail ? _preset.fastTearing : _preset.normalTearing;

			_connector.state = false;

			if (isOnFail)
			{
				_recyclerSlave.state = false;
			}

			yield return new WaitForSeconds(tearing.tearDelay);

			_wireTearingCoroutine = StartCoroutine(Tear(tearing));

			yield return _wireTearingCoroutine;

			if (!isOnFail)
			{
				Recycle();
			}
		}
		/// <summary>
		/// Moves only the min of each point's height limit toward the sampled path y, using the
		/// same frame-rate-independent easing as MoveWireBegin but with wireMiddleSmoothFactor.
		/// </summary>
		private void UpdateWirePointsHeight()
		{
			var smoothFactor = _preset.wireMiddleSmoothFactor;
			var delta = Time.deltaTime;
			var factor = 1.0f - Mathf.Pow(smoothFactor, delta);
			
			var points = _wire.points;

			for (int i = 0, imax = points.Count; i < imax; ++i)
			{
				var wirePoint = points[i];
				var heightLimit = wirePoint.heightLimit;

				var pathPoint = (Vector2)wirePoint.transform.position;
				_surfacePathGenerator.SampleDeep(ref pathPoint, true);

				var minY = heightLimit.min;
				heightLimit.min = Mathf.Lerp(minY, pathPoint.y, factor);

				wirePoint.heightLimit = heightLimit;
			}
		}
		/// <summary>
		/// Samples ground-surface layers, triggers included, at cameraEdge + socketSpawnOffset, and
		/// accepts only a Ground surface. The random height offset is drawn again on each attempt
		/// and is added only on success. On false, the caller retries later.
		/// </summary>
		private bool TrySpawnSocket(float cameraEdge)
		{
			var filter = new ContactFilter2D()
			{
				useTriggers = true,
				useLayerMask = true,
				layerMask = LayerMasks.AllGroundSurface,
			};
			var offset = _preset.socketSpawnOffset;
			var heightOffset = _preset.socketHeightRange.Random();
			var socketPoint = new Vector2();

			socketPoint.x = cameraEdge + offset;

			if (SurfaceHelper.Sample(ref socketPoint, out RaycastHit2D hit, filter, true))
			{
				var surface = BaseSurface.Get(hit.collider);

				if (IsSocketSpawnable(surface))
				{
					socketPoint.y += heightOffset;

					_socket.Spawn(socketPoint);

					return true;
				}
			}

			return false;
		}
		/// <summary>
		/// Uses the manager's billboards path generator, not the surface one. The x offset adds the
		/// preset value and the billboard's own spawnOffset; for example, an edge of 20 with
		/// offsets 5 and 1.5 gives x = 26.5.
		/// </summary>
		private void SpawnBillboard(float cameraEdge)
		{
			_billboard = _pool.Pop();

			var pathGenerator = _manager.billboardsPathGenerator;
			var offset = _preset.billboardSpawnOffset + _billboard.spawnOffset;
			var point = new Vector2();

			point.x = cameraEdge + offset;

			pathGenerator.SampleDeep(ref point, true);

			_billboard.Spawn(point);
		}
		/// <summary>
		/// The three follow and height coroutines are stopped first so they cannot overwrite the
		/// end after it has been snapped to the socket's connection point.
		/// </summary>
		private void ConnectToSocket()
		{
			CoroutineUtility.StopCoroutineSafe(this, ref _beginMoveCoroutine);
			CoroutineUtility.StopCoroutineSafe(this, ref _endMoveCoroutine);
			CoroutineUtility.StopCoroutineSafe(this, ref _updateWireHeightCoroutine);

			var end = _wire.end;
			var socket = _socket.connectionPoint;

			end.rotation = kDefaultRotation;
			end.position = socket.position;
		}
		private void StopCoroutines()
		{
			CoroutineUtility.StopCoroutineSafe(this, ref _grabCoroutine);
			CoroutineUtility.StopCoroutineSafe(this, ref _endMoveCoroutine);
			CoroutineUtility.StopCoroutineSafe(this, ref _beginMoveCoroutine);
			CoroutineUtility.StopCoroutineSafe(this, ref _wireTensionCoroutine);
			CoroutineUtility.StopCoroutineSafe(this, ref _wireShakingCoroutine);
			CoroutineUtility.StopCoroutineSafe(this, ref _wireTearingCoroutine);
			CoroutineUtility.StopCoroutineSafe(this, ref _wireExtensionCoroutine);
			CoroutineUtility.StopCoroutineSafe(this, ref _scheduledSocketCoroutine);
			CoroutineUtility.StopCoroutineSafe(this, ref _updateWireHeightCoroutine);
		}
		private void OnTrigger(BaseVehicleController vehicle)
		{
			// A null vehicle is ignored. The stored transform drives every follow, extension and
			// scheduling coroutine.
			if (null != vehicle)
			{
				_vehicleTransform = vehicle.transform;
				_grabCoroutine = StartCoroutine(Grab());
			}
		}
		/// <summary>
		/// Setting _isConnected stops later vehicle failure states from tearing the wire. Switching
		/// off the exit part of the pass trigger keeps exit from reporting Failure through
		/// OnPassTrigger.
		/// </summary>
		private void OnConnect()
		{
			Perform();

			QuestObstaclePassInformer.InformOnPass(this);

			ConnectToSocket();

			_isConnected = true;

			_connector.Connect();

			// _billboard is cleared on each spawn and is set only after a socket has been placed.
			if (_billboard)
			{
				_billboard.Activate(false);
			}

			_recyclerSlave.state = true;

			_passTrigger.exit.state = false;
		}
		private void OnMissTrigger()
		{   
			StartCoroutine(ScheduleTearAndRecycle(false));
		}
		/// <summary>
		/// Only these four states count as failure, and only between the grab and the connection.
		/// </summary>
		private void OnVehicleStateChanged(VehicleState state)
		{
			switch (state)
			{
				case VehicleState.Crashed:
				case VehicleState.RolledBack:
				case VehicleState.AlmostStuck:
				case VehicleState.Fallen:

					if (_isGrabbed && !_isConnected)
					{
						StartCoroutine(ScheduleTearAndRecycle(true));
					}

					break;
			}
		}

		private void Subscribe()
		{
			var manager = UnitySemiSingleton<BaseRaceManager>.I;
			var vehicle = manager.vehicle;

			vehicle.onStateChanged += OnVehicleStateChanged;
		}
		/// <summary>
		/// Skipped when the race manager has been destroyed or has no vehicle, since there is
		/// nothing to detach from.
		/// </summary>
		private void Unsubscribe()
		{
			if (!BaseRaceManager.isDestroyed)
			{
				var vehicle = UnitySemiSingleton<BaseRaceManager>.I.vehicle;

				if (null != vehicle)
				{
					vehicle.onStateChanged -= OnVehicleStateChanged;
				}
			}
		}
		
		/// <summary>
		/// A null surface or any type other than Ground returns false.
		/// </summary>
		private static bool IsSocketSpawnable(BaseSurface surface)
		{
			var spawnable = false;

			if (null != surface)
			{
				var surfaceType = surface.type;

				switch (surfaceType)
				{
					case SurfaceType.Ground:
						spawnable = true;
						break;
				}
			}

			return spawnable;
		}
	}
}
