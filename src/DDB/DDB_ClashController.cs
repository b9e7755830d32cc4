/*
 * Runs the beam clash between the crow and mountain weapons and turns it into attacks. A fight
 * coroutine moves this object, the meeting point, along the line between the two weapon origins
 * and sets each weapon's length so both beams end there. In Free mode the point wanders. Once
 * ScheduleAttack, raised by DDB_AttackTrigger, picks a mode, the point drives to the crow end or
 * the mountain end, the fight ends, that side is damaged and the matching attack starts.
 * RunCoroutine repeats fight, attack and a random pause, and the shared Wait lets other code yield
 * until a fight ends.
 */
using System;
using System.Collections;
using UnityEngine;

using DALRITRO.Utilities;

using SmartTagsAndLayers;


namespace DDB
{
//===================================================================================================================//
public class DDB_ClashController : MonoBehaviour
{
// constants                                                                                                        //
private const float kEdgeOffset = 0.5f;

private static readonly int kFlashTriggerHash = Animator.StringToHash("Flash");
private static readonly int kIsActiveBoolHash = Animator.StringToHash("IsActive");
private static readonly int kIsIntroBoolHash = Animator.StringToHash("IsIntro");

// inspector serialized fields                                                                                      //
[SerializeField] private Animator _animator = null;

[SerializeField] private DDB_BaseWeapon _crowWeapon = null;
[SerializeField] private DDB_BaseWeapon _mountainWeapon = null;

[SerializeField] private DDB_Crow _crow = null;
[SerializeField] private DDB_Mountain _mountain = null;

[SerializeField] private DDB_CrowIceSpikeController _spikeController = null;
[SerializeField] private DDB_FlashController _flashController = null;

[Header("Movement")]
[SerializeField, MinMaxRange(0f, 1f)] private FloatRange _range = new FloatRange(0f, 1f);
[SerializeField, MinMaxRange(0f, 1f)] private FloatRange _safeRange = new FloatRange(0f, 1f);
[SerializeField] private FloatRange _speedRange = new FloatRange(0.5f, 1f);
[SerializeField] private float _attackSpeed = 0.5f;
[SerializeField, NormalizedRange] private float _nextTargetFactor = 0.75f;
[SerializeField] private AnimationCurve _moveCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
[Header("Attacks")]
[SerializeField, NormalizedRange] private float _nextAttackFactor = 0.5f;
[SerializeField] private FloatRange _afterAttackDelayRange = new FloatRange(1f, 2f);

// (publi/private) fields                                                                                           //
public enum Mode { Free = 0, ToCrow, ToEye, Final }
private Transform _transform = null;
private ObstacleGenerator _obstacleGenerator = null;
private WunderCameraAnchors _cameraAnchors = null;
private Coroutine _runCoroutine = null;
private Coroutine _fightCoroutine = null;
private float _attackProbabilityRatio = 0.5f;
private IAttack _attack = null;
private Mode _mode = Mode.Free;
/// <summary>
/// Created once in the constructor and returned to every caller. It keeps waiting while _isRunning
/// is true, that is, until the current fight finishes.
/// </summary>
private Wait _wait;
public Wait wait { get { return _wait; } }
private bool _isIntro = false;
private bool _isRunning = false;

public event Action onPreAttack;

// constructors                                                                                                     //
protected DDB_ClashController()
{
	_wait = new Wait(this);
}

// MonoBehaviour's                                                                                                  //
private void OnDestroy()
{
	// The static trigger event holds a delegate to this object, so it is removed here together
	// with the run loop.
	CoroutineUtility.StopCoroutineSafe(this, ref _runCoroutine);
	Unsubscribe();
}

// public methods                                                                                                   //
public void Init(BaseVehicleController vehicle)
{
	var manager = BaseRaceManager.I as DDB_Manager;
	_isIntro = manager.isIntro;
	_obstacleGenerator = manager.worldBuilder.obstacleGenerator;
	_cameraAnchors = manager.camera.anchors;
	_crowWeapon.Init(_mountainWeapon);
	_mountainWeapon.Init(_crowWeapon);
	_spikeController.Init(vehicle);
	_flashController.Init(vehicle);

	Subscribe();
}

public void ScheduleAttack()
{
	// Obstacle generation is paused while the fight heads to an attack, and Attack turns it back
	// on when a flash or spike attack starts.
	DisableObstacles();

	var attack = RandomUtility.GetLucky(_attackProbabilityRatio) ? AttackType.Flash : AttackType.Spikes;
	switch (attack)
	{
		case AttackType.Flash:
			_mode = Mode.ToCrow;
			// Example with _nextAttackFactor 0.5: from 0.5 a Flash takes the ratio to 0 and a
			// following Spikes brings it back to 0.5. Two Spikes in a row from 0.5 give 1 and then
			// 1.5, which is clamped to 1 below.
			_attackProbabilityRatio -= _nextAttackFactor;

			break;

		case AttackType.Spikes:
			_mode = Mode.ToEye;
			_attackProbabilityRatio += _nextAttackFactor;

			break;
	}

	_attackProbabilityRatio = Mathf.Clamp01(_attackProbabilityRatio);
}

public void ScheduleFinalFlash()
{
	// The final mode is set after Shoot: a new fight starts in the mode last scheduled, and a
	// running one keeps going; either picks the final mode up at its next move.
	Shoot();
	_mode = Mode.Final;
}

[BitStrap.Button(BitStrap.ExecutionMode.Runtime)]
public void Run()
{
	_runCoroutine = StartCoroutine(RunCoroutine());
}

[BitStrap.Button(BitStrap.ExecutionMode.Runtime)]
private void Shoot()
{
	// StartCoroutine runs FightCoroutine up to its first yield, which sets _isRunning. A second
	// Shoot during the same fight therefore returns here without restarting the weapons.
	if (_isRunning) return;

    _crowWeapon.Shoot();
    _mountainWeapon.Shoot();
    _fightCoroutine = StartCoroutine(FightCoroutine());
    _animator.SetBool(kIsActiveBoolHash, true);
    _animator.SetBool(kIsIntroBoolHash, _isIntro);
    _isIntro = false; // Intro only once.
}

[BitStrap.Button(BitStrap.ExecutionMode.Runtime)]
private void Stop()
{
	CoroutineUtility.StopCoroutineSafe(this, ref _fightCoroutine);
	_crowWeapon.Stop();
	_mountainWeapon.Stop();
    _animator.SetBool(kIsActiveBoolHash, false);

	// Damages the side the meeting point was driven to: the crow for ToCrow, the mountain for
	// ToEye and Final. Free damages nothing.
	switch (_mode)
	{
		case Mode.ToCrow:
			_crow.Damage();
			break;

		case Mode.ToEye:
		case Mode.Final:
			_mountain.Damage();
			break;
	}
}

// functionality                                                                                                    //
private IEnumerator RunCoroutine()
{
	while (true)
	{
		_attack = null;

		Shoot();

		// Shoot only starts the movement. Attack fills in _attack when the fight ends, so this
		// polls every frame until then.
		while (_attack == null)
		{
			yield return null;
		}

		var wait = _attack.wait;
		yield return wait;

		var duration = new WaitForSeconds(RangeExt.Random(_afterAttackDelayRange));
		yield return duration;
	}
}

private IEnumerator FightCoroutine()
{
	_transform = transform;

	_isRunning = true;

	bool isAttackScheduled = false;
	float time = 0f;
	float duration = 0f;
	float level = 0.5f;
	float prevLevel = 0f;
	float targetLevel = 0f;

	// Keeps moving until an attack mode has been taken up and the move toward its end has
	// finished. With time and duration both at 0, the first pass picks a target at once.
	while (time < duration || !isAttackScheduled)
	{
		if (time >= duration)
		{
			prevLevel = level;
			float speed = 1f; // override
			switch (_mode)
			{
				case Mode.Free:
					// Picks a target in the other half with a margin. From level 0.8 with factor
					// 0.75 the pick lies in [0, 0.6], and from 0.2 it lies in [0.8, 1]. The pick
					// is then mapped into _safeRange.
					float nextTargetLevel = level >= 0.5f ?
											UnityEngine.Random.Range(0f, level * _nextTargetFactor) :
											UnityEngine.Random.Range(level + (1f - level) * _nextTargetFactor, 1f);
					targetLevel = _safeRange.Lerp(nextTargetLevel);
					speed = RangeExt.Random(_speedRange);
					break;

				case Mode.ToCrow:
					targetLevel = 0f;
					speed = _attackSpeed;
					isAttackScheduled = true;
					break;

				case Mode.ToEye:
				case Mode.Final:
					targetLevel = 1f;
					speed = _attackSpeed;
					isAttackScheduled = true;
					break;
			}
			float levelDiff = targetLevel - prevLevel;
			// Move time is distance over speed. For example, going from 0.5 to 0 at _attackSpeed
			// 0.5 takes 1 second.
			duration = Mathf.Abs(levelDiff / speed);
			time = 0f;
		}

		float ratio = _moveCurve.Evaluate(time / duration);
		level = Mathf.Lerp(prevLevel, targetLevel, ratio);
		// The level is mapped into _range. The crow beam covers that fraction of the gap and the
		// mountain beam the rest, so both tips meet at worldPoint.
		var offset = _range.Lerp(level);
		_crowWeapon.length = offset;
		_mountainWeapon.length = 1f - offset;

		var worldPoint = Vector2.LerpUnclamped(_crowWeapon.origin, _mountainWeapon.origin, offset);
		_transform.ReplaceXY(worldPoint);

		time += Time.deltaTime;
		yield return null;
	}

	// Cleared before Stop and Attack so the Wait stops holding and Shoot accepts a new fight.
	_isRunning = false;

	Stop();
	Attack();
	// The mode is spent: a pick made from now on waits for the next fight.
	_mode = Mode.Free;
}

private void DisableObstacles()
{
	_obstacleGenerator.enabled = false;
	// Cancels obstacles lying more than kEdgeOffset past the right camera anchor's x.
	BaseObstacle.CancelAllAfter(_cameraAnchors[WunderCamera.Anchor.Right].x + kEdgeOffset, true);
}

private void Flash()
{
	_animator.SetTrigger(kFlashTriggerHash);
}

private void Attack()
{
	switch (_mode)
	{
		case Mode.ToCrow:
			Flash();
			_attack = _flashController;
			break;

		case Mode.ToEye:
			_mountain.Glow();
			_attack = _spikeController;
			break;

		case Mode.Final:
			// The final flash is not stored as _attack, so onPreAttack is not raised and the
			// obstacle generator stays off.
			_attack = null;
			_flashController.RunFinal();
			break;
	}

	if (_attack != null)
	{
		DelegateUtility.InvokeSafe(onPreAttack);
		_attack.Run();
		_obstacleGenerator.enabled = true;
	}
}

// subs                                                                                                             //
private void Subscribe()
{
	DDB_AttackTrigger.onTrigger += ScheduleAttack;
}

private void Unsubscribe()
{
	DDB_AttackTrigger.onTrigger -= ScheduleAttack;
}


//===================================================================================================================//
public class Wait : CustomYieldInstruction
{
	private DDB_ClashController _owner;

	public Wait(DDB_ClashController owner)
	{
		_owner = owner;
	}

	public override bool keepWaiting
	{
		get { return _owner._isRunning; }
	}
}
}
}
