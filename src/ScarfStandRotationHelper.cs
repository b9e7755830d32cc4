/*
 * Each late update sets this object's world rotation to twice its parent's Euler angles; both
 * transforms are captured in Start.
 */
using UnityEngine;

public class ScarfStandRotationHelper : MonoBehaviour 
{
	private Transform _parent;
	private Transform _selfTransform;

	private void Start()
	{
		CaptureTransforms();
	}

	private void CaptureTransforms()
	{
		_selfTransform = transform;
		_parent = transform.parent;
	}

	private void LateUpdate()
	{
		_selfTransform.eulerAngles = _parent.eulerAngles * 2f;
	}
}
