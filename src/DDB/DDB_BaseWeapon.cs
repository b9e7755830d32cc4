/*
 * Drives one end of a beam that aims at a paired DDB_BaseWeapon. Init links the pair. Update then
 * turns the object so its local up axis faces the partner's origin, offset by _startAngle. The
 * length setter stretches the ray and glow sprites to a fraction of the distance between the two
 * origins. Shoot and Stop only set animator flags, and the intro flag read from the manager at
 * Init is used by the first Shoot only.
 */
using UnityEngine;
using DALRITRO.Utilities;

using SC.Math;


namespace DDB
{
//===================================================================================================================//
public class DDB_BaseWeapon : MonoBehaviour
{
// constants                                                                                                        //
private static readonly Vector3 kForward = Vector3.forward;

private const float kMaxWidth = 1f;

private static readonly int kIsActiveBoolHash = Animator.StringToHash("IsActive");
private static readonly int kIsIntroBoolHash = Animator.StringToHash("IsIntro");

// serialized fields                                                                                                //
[SerializeField] private Animator _animator = null;

[SerializeField] private float _rayOffset = 0f;
[SerializeField] private SpriteRenderer _ray = null;

[SerializeField] private float _glowOffset = 0f;
[SerializeField] private SpriteRenderer _glow = null;

[SerializeField] private float _startAngle = 0f;

// (publi/private) fields                                                                                           //
private Transform _transform = null;
private DDB_BaseWeapon _target = null;
/// <summary>
/// The implicit conversion drops the z of the world position, so distances and directions are
/// measured in the XY plane.
/// </summary>
public Vector2 origin { get { return _transform.position; } }
private float _length = 0f;
/// <summary>
/// A fraction of the origin-to-target distance. With origins 10 apart, 0.3 gives a ray of 3 plus
/// _rayOffset. A value at or below 0 leaves each sprite at just its offset, floored at 0.
/// </summary>
public float length { get { return _length; }
	set
	{
		_length = value;
		var actualDistance = _length > 0f ? Vector2.Distance(_target.origin, origin) * _length : 0f;
		_ray.SetHeight(Mathf.Max(0f, actualDistance + _rayOffset));
		_glow.SetHeight(Mathf.Max(0f, actualDistance + _glowOffset));
	}
}
private bool _isIntro = false;

private void Update()
{
	// _transform stays null until Init runs, so frames before Init leave the rotation untouched.
	if (_target != null && _transform != null)
	{
		var direction = _target.origin - origin;
		var rotation = Quaternion.LookRotation(kForward, direction.Rotate(_startAngle));
		_transform.rotation = rotation;
	}
}

// public methods                                                                                                   //
public void Init(DDB_BaseWeapon target)
{
	_target = target;
	_transform = transform;
	length = 0f;

	var manager = BaseRaceManager.I as DDB_Manager;
	_isIntro = manager.isIntro;
}

public void Shoot()
{
    _animator.SetBool(kIsActiveBoolHash, true);
    _animator.SetBool(kIsIntroBoolHash, _isIntro);
	_isIntro = false; // Intro only once.
}

public void Stop()
{
	_animator.SetBool(kIsActiveBoolHash, false);
}


//===================================================================================================================//
}
}
