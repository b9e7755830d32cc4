/*
 * Coordinates an eye boss's beam attack from Animator state callbacks. Each charge picks a
 * three-step pattern of left, center or right targets, from the assisted set when the assistance
 * manager asks for help. Markers and shots then step through that pattern with separate counters.
 * During a shot the iris aims at the target, the vehicle material switches to masked, and a camera
 * follower target's influence is tweened up and back down. Hits reported by the damager trigger a
 * shock and feed isVehicleMissed.
 */
namespace EyeBossInternal
{
	using System;
	using DALRITRO.Utilities;
	using UnityEngine;
	using DG.Tweening;

	public class EyeBeamController : MonoBehaviour
	{
		[Serializable]
		private struct Pattern
		{
			public TargetName target0;
			public TargetName target1;
			public TargetName target2;

			public TargetName GetTargetName(int index)
			{
				switch(index)
				{
					case 0:
						return target0;
					case 1:
						return target1;
					case 2:
						return target2;
					default:
						// Indexes past 2 fall back to target0, so a fourth marker or shot within
						// one charge reuses the first target.
						return target0;
				}
			}
		}

		private enum TargetName
		{
			Left,
			Center,
			Right
		}

		[Serializable]
		private struct Targets
		{
			public Transform left;
			public Transform center;
			public Transform right;
		}

		[SerializeField]
		private EyeBeamController.Pattern[] _normalPatterns = kDefaultPatterns;
		[SerializeField]
		private EyeBeamController.Pattern[] _assistedPatterns = kDefaultPatterns;
		[SerializeField]
		private EyeBossIris _iris;
		[SerializeField]
		private Animator _animator;
		[SerializeField]
		private EyeBeamMarker _marker;
		[SerializeField]
		private EyeBeamController.Targets _shotTargets;
		[SerializeField]
		private EyeBeamController.Targets _markerTargets;
		[SerializeField]
		private EyeBeamDamager _damager;
		[SerializeField]
		private EyeBeamShock _shock;
		[SerializeField]
		private RMB_VehicleMaterialController _vehicleMaterialController;
		[SerializeField]
		private float _followerOffset = 1.7f;
		[SerializeField]
		private float _followerInfluence = 3f;
		[SerializeField]
		private float _followerInfluenceInDuration = 0.5f;
		[SerializeField]
		private float _followerInfluenceOutDuration = 0.5f;

		private AssistanceManager _assistanceManager;
		private WunderCameraExtra.BaseFollowerTarget _followerTarget;
		private EyeBeamController.Pattern _pattern;

		private int _markerIndex;
		private int _shotIndex;
		private bool _isCharged;
		private bool _isVehicleHit;
		private static readonly Vector2 kVector2Zero = Vector2.zero;

		private static readonly EyeBeamController.Pattern[] kDefaultPatterns = new[]
		{
			new EyeBeamController.Pattern()
			{
				target0 = TargetName.Left,
				target1 = TargetName.Right,
				target2 = TargetName.Center
			}
		};

		/// <summary>
		/// True after a charge until the damager reports a hit; false before any charge.
		/// </summary>
		public bool isVehicleMissed { get { return _isCharged && !_isVehicleHit; } }

		private void OnValidate()
		{
			// Restores the default whenever a pattern list is emptied in the inspector, so Random
			// keeps at least one entry to choose from.
			if(_normalPatterns.IsNullOrEmpty())
			{
				_normalPatterns = kDefaultPatterns;
			}

			if(_assistedPatterns.IsNullOrEmpty())
			{
				_assistedPatterns = kDefaultPatterns;
			}
		}

		/// <summary>
		/// Must run before the Animator reaches its charge or shot states: it wires their callbacks
		/// and creates the follower target and assistance reference they use.
		/// </summary>
		public void Init()
		{
			_assistanceManager = AssistanceManager.I;
			InitAnimatorBehaviours();
			InitCamera();
			_damager.Init(OnVehicleHit);
			_shock.Init(BaseRaceManager.I.vehicle);
			_vehicleMaterialController.state = RMB_VehicleMaterialController.State.Simple;
		}

		private void InitAnimatorBehaviours()
		{
			var chargeBehaviours = _animator.GetBehaviours<EyeBeamChargeAnimatorBehaviour>();

			foreach(var b in chargeBehaviours)
			{
				b.Init(OnCharge);
			}

			var shotBehaviours = _animator.GetBehaviours<EyeBeamShotAnimatorBehaviour>();

			foreach(var b in shotBehaviours)
			{
				b.Init(OnShotStart, OnShotEnd);
			}
		}

		private void InitCamera()
		{
			var camera = BaseRaceManager.I.camera;
			var offset = new Vector3(_followerOffset, 0f, 0f);

			// A center-anchored follower target, shifted along x by _followerOffset, is added to
			// the camera follower once.
			_followerTarget = new WunderCameraExtra.AnchorFollowerTarget(camera, WunderCamera.Anchor.Center, Vector2.zero, offset);

			camera.follower.AddTarget(_followerTarget);
		}

		private Transform GetShotTarget(int index)
		{
			var name = _pattern.GetTargetName(index);

			return GetTarget(name, _shotTargets);
		}

		private Transform GetMarkerTarget(int index)
		{
			var name = _pattern.GetTargetName(index);

			return GetTarget(name, _markerTargets);
		}

		private Transform GetShotTarget(TargetName target)
		{
			return GetTarget(target, _shotTargets);
		}

		private Transform GetMarkerTarget(TargetName target)
		{
			return GetTarget(target, _markerTargets);
		}

		private Transform GetTarget(TargetName target, Targets targets)
		{
			switch(target)
			{
				case TargetName.Left:
					return targets.left;
				case TargetName.Center:
					return targets.center;
				case TargetName.Right:
					return targets.right;
				default:
					return null;
			}
		}

		private void FadeInFollowerInfluence()
		{
			// Only the x influence rises; y stays zero.
			var endValue = new Vector2(_followerInfluence, 0f);

			// The previous influence tween is killed so that fade-in and fade-out never fight over
			// the value.
			_followerTarget.tween.KillSafe();
			_followerTarget.tween = DOTween.To(()=>_followerTarget.influence, x => _followerTarget.influence = x, endValue, _followerInfluenceInDuration);
		}

		private void FadeOutFollowerInfluence()
		{
			_followerTarget.tween.KillSafe();
			_followerTarget.tween = DOTween.To(()=>_followerTarget.influence, x => _followerTarget.influence = x, kVector2Zero, _followerInfluenceOutDuration);
		}

		public void OnMarker()
		{
			var target = GetMarkerTarget(_markerIndex);

			_marker.Show(target);

			// The counters advance once per call, so the Animator's marker and shot events step
			// through the pattern in order.
			_markerIndex++;
		}

		private void OnShotStart()
		{
			var target = GetShotTarget(_shotIndex);

			_iris.target = target;

			_shotIndex++;

			_vehicleMaterialController.state = RMB_VehicleMaterialController.State.Masked;
			FadeInFollowerInfluence();
		}

		private void OnShotEnd()
		{
			_vehicleMaterialController.state = RMB_VehicleMaterialController.State.Simple;
			FadeOutFollowerInfluence();
		}

		private void OnCharge()
		{
			// Both counters reset so the new pattern is replayed from its first step.
			_shotIndex = 0;
			_markerIndex = 0;
			_isCharged = true;
			_isVehicleHit = false;

			// The assistance check happens per charge, so a change in assistance applies from the
			// next charge on.
			var patterns = _assistanceManager.isAssistanceRequired ? _assistedPatterns : _normalPatterns;
			_pattern = patterns.Random();
		}

		private void OnVehicleHit()
		{
			_shock.Run();
			_isVehicleHit = true;
		}
	}
}
