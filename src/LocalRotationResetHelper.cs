/*
 * Each late update, cancels the parent's local rotation, so this object keeps the configured
 * angles relative to its grandparent.
 */
using UnityEngine;

public class LocalRotationResetHelper : MonoBehaviour 
{
	[SerializeField]
	private Vector3 _defaultAngles = Vector3.zero;

	private Transform _transform;
	private Transform _parent;

	private void Awake() 
	{
		_transform = transform;
		// The parent is captured once in Awake, so later reparenting is not followed.
		_parent = _transform.parent;
	}
	
	private void Start() 
	{
	}

	private void LateUpdate()
	{
		if (null != _parent)
		{
			// Default angles are in Euler's format
			_transform.localRotation = Quaternion.Inverse(_parent.localRotation) * Quaternion.Euler(_defaultAngles);
		}
	}
}
