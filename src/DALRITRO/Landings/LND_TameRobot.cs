/*
 * Animates a pet robot that drives in and out along the x axis of a route. Init wires it once to
 * its owner, route, pet manager and speech bubble, and picks the greeting dialogues for the
 * current biome. Appear and Disappear run a DOTween sequence that moves and tilts the robot,
 * report the duration to the owner, and set the final state on completion. Arriving plays a random
 * greeting and leaving stops dialogue. The instant variants snap to the route's end or start
 * point.
 */
using System;
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
	public class LND_TameRobot : LND_TamePetBase
	{
		[Header("Animation")]
		[SerializeField] private Animator _animator;
		[SerializeField] private MoveData _appear;
		[SerializeField] private MoveData _disappear;

		[Header("Dialogue")]
		[SerializeField] private Speaker _speaker;
		[SerializeField] private BiomeDialogueContainer _dialogueContainer;

		public sealed override TamePetState state => _state;

		private bool _isInited;

		/// <summary>
		/// Also read through the state property; Appearing and Disappearing last only while a
		/// sequence runs.
		/// </summary>
		private TamePetState _state;

		/// <summary>
		/// Only one sequence exists at a time: every state change kills the previous one first.
		/// </summary>
		private Tween _tween;

		private LND_TamePetOwnerBase _owner;
		private LND_Route _route;
		private Transform _transform;
		private LND_TamePetManager _manager;

		private BaseDialogue[] _greetings;

		public void Init(LND_TamePetOwnerBase owner, LND_Route route,
			LND_TamePetManager manager, BaseFlectiveSpeechBubble speechBubble)
		{
			if(_isInited) return;
			_isInited = true;

			_state = TamePetState.Out;

			_transform = transform;
			_owner = owner;
			_route = route;
			_manager = manager;

			manager.AddSpeaker(_speaker);
			_speaker.speechBubble = speechBubble;
			speechBubble.SetPositionerOwner(_transform);
			CaptureGreetings();
		}

		private void CaptureGreetings()
		{
			var biomeName = UnityAutoSingleton<BiomeManager>.I.biomeName;
			_dialogueContainer.TryGet(biomeName, out _greetings);
		}

		public override void AppearInstantly()
		{
			_state = TamePetState.In;

			_tween.KillSafe();

			_transform.localPosition = _route.localEndPoint;

			gameObject.SetActive(true);
			_animator.SetBool(kIsMovingBoolHash, false);
		}

		public override void DisappearInstantly()
		{
			_state = TamePetState.Out;

			_tween.KillSafe();

			_transform.localPosition = _route.localStartPoint;
			_animator.SetBool(kIsMovingBoolHash, false);

			gameObject.SetActive(false);
		}

		public override void Appear()
		{
			// Appear may start from Disappearing: the exit sequence is killed and the robot turns
			// around from where it stands.
			if(TamePetState.In == _state || TamePetState.Appearing == _state)
				return;

			_state = TamePetState.Appearing;

			var startPosition = _transform.localPosition;
			var startX = startPosition.x;

			var endX = _route.localEndPoint.x;

			// Timing comes from speed. Starting at x = -1.5 with end x = 0 and moveSpeed 0.3 gives
			// 5 s; tiltNormDuration 0.2 then makes a 1 s tilt and a 4 s offset.
			var duration = Mathf.Abs(endX - startX) / _appear.moveSpeed;

			var tiltDuration = duration * _appear.tiltNormDuration;
			var moveDuration = duration - tiltDuration;

			gameObject.SetActive(true);
			_tween.KillSafe();

			_transform.FlipRight();

			_transform.localPosition = startPosition;
			_transform.localEulerAngles = _appear.tiltRotation;

			// The robot starts tilted, and the rotation back to level is inserted at moveDuration
			// so it ends together with the move.
			_tween = DOTween.Sequence()
				.Insert(0.0f, _transform.DOLocalMoveX(endX, duration).SetEase(_appear.moveCurve))
				.Insert(moveDuration, _transform.DOLocalRotate(_appear.usualRotation, tiltDuration))
				.OnComplete(OnAppearComplete);
			_animator.SetBool(kIsMovingBoolHash, true);

			// Owner subscribers get the full duration, the same length as the move tween.
			_owner.NotifySubscribersOnAppear(duration);
		}

		private void OnAppearComplete()
		{
			_state = TamePetState.In;
			_animator.SetBool(kIsMovingBoolHash, false);

			PlayRandomDialogue();
		}

		public override void Disappear()
		{
			if(TamePetState.Out == _state || TamePetState.Disappearing == _state)
				return;

			_state = TamePetState.Disappearing;

			var startX = _transform.localPosition.x;
			var endX = _route.localStartPoint.x;

			var duration = Mathf.Abs(endX - startX) / _disappear.moveSpeed;
			var tiltDuration = duration * _disappear.tiltNormDuration;

			_tween.KillSafe();

			_transform.FlipLeft();

			_transform.localEulerAngles = _disappear.usualRotation;

			// Leaving tilts at once over tiltDuration and keeps the tilt until the move ends.
			_tween = DOTween.Sequence()
				.Insert(0.0f, _transform.DOLocalMoveX(endX, duration).SetEase(_disappear.moveCurve))
				.Insert(0.0f, _transform.DOLocalRotate(_disappear.tiltRotation, tiltDuration))
				.OnComplete(OnDisappearComplete);
			_animator.SetBool(kIsMovingBoolHash, true);

			_owner.NotifySubscribersOnDisappear(duration);

			// Any greeting still playing is stopped as the robot starts to leave.
			_manager.StopDialogue();
		}

		private void OnDisappearComplete()
		{
			_state = TamePetState.Out;
			_animator.SetBool(kIsMovingBoolHash, false);

			gameObject.SetActive(false);
		}

		private void PlayRandomDialogue()
		{
			var dialogue = _greetings.Random();
			_manager.PlayDialogue(dialogue);
		}

		/// <summary>
		/// Settings for one direction: speed in local units per second, easing curve, the tilt's
		/// share of the total time, and the level and tilted rotations.
		/// </summary>
		[Serializable]
		private class MoveData
		{
			public float moveSpeed => _moveSpeed;
			public AnimationCurve moveCurve => _moveCurve;

			public float tiltNormDuration => _tiltNormDuration;

			public Vector3 usualRotation => _usualRotation;
			public Vector3 tiltRotation => _tiltRotation;

			[Header("Movement")]
			[SerializeField] private float _moveSpeed = 0.3f;
			[SerializeField] private AnimationCurve _moveCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

			[Header("Tilt")]
			[SerializeField, NormalizedRange] private float _tiltNormDuration = 0.2f;

			[SerializeField] private Vector3 _tiltRotation = new Vector3(0f, 0f, 12f);
			[SerializeField] private Vector3 _usualRotation = new Vector3(0f, 0f, 0f);
		}

		private static readonly int kIsMovingBoolHash = Animator.StringToHash("IsMoving");
	}
}
