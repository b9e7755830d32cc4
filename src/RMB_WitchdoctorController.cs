using UnityEngine;

#pragma warning disable 649

/// <summary>
/// The witchdoctor of the eye boss intro: once run he keeps pace with the vehicle at a fixed x
/// offset and plays his running animation; on leaving he stops following and plays his exit.
/// </summary>
public class RMB_WitchdoctorController : MonoBehaviour
{
	private static readonly int kRunTriggerHash = Animator.StringToHash("Run");
	private static readonly int kLeaveTriggerHash = Animator.StringToHash("Leave");

	[SerializeField] private Animator _animator;
	[SerializeField] private float _vehicleOffset = 2f;

	private Transform _transform;
	private Transform _vehicleTransform;
	private bool _isFollowing;

	public void Init(BaseVehicleController vehicle)
	{
		_transform = transform;
		_vehicleTransform = vehicle.transform;
	}

	public void Run()
	{
		_isFollowing = true;
		_animator.SetTrigger(kRunTriggerHash);
	}

	public void Leave()
	{
		_isFollowing = false;
		_animator.SetTrigger(kLeaveTriggerHash);
	}

	private void LateUpdate()
	{
		if (!_isFollowing)
		{
			return;
		}

		var position = _transform.position;
		position.x = _vehicleTransform.position.x + _vehicleOffset;
		_transform.position = position;
	}
}
