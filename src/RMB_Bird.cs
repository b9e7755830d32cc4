using UnityEngine;

/// <summary>
/// A bird of the flock: once told to fly away it keeps flying at its speed, turning smoothly from
/// its heading towards its flight angle.
/// </summary>
public class RMB_Bird : MonoBehaviour
{
	/// <summary>
	/// Direction of the escape, in degrees from the x axis.
	/// </summary>
	[SerializeField]
	private float		_flightAngle = 45f;

	private Transform	_transform;
	private bool		_isFlying;
	private float		_speed;
	private float		_angleSmooth;
	private float		_angle;

	private void Awake()
	{
		_transform = transform;
	}

	/// <summary>
	/// The bird starts heading along x and turns towards the flight angle; angleSmooth is the time
	/// in seconds the turn takes to get most of the way.
	/// </summary>
	public void FlyAway(float speed, float angleSmooth)
	{
		_speed = speed;
		_angleSmooth = angleSmooth;
		_angle = 0f;
		_isFlying = true;
	}

	private void Update()
	{
		if (!_isFlying)
		{
			return;
		}

		float dt = Time.deltaTime;
		float t = _angleSmooth > 0f ? Mathf.Clamp01(dt / _angleSmooth) : 1f;
		_angle = Mathf.LerpAngle(_angle, _flightAngle, t);

		float radians = _angle * Mathf.Deg2Rad;
		var direction = new Vector3(Mathf.Cos(radians), Mathf.Sin(radians), 0f);
		_transform.position += direction * (_speed * dt);
	}
}
