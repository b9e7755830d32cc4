/*
 * Copies the target's world position onto this object every late update; with no target, it stays
 * where it is.
 */
using UnityEngine;

using DALRITRO.Utilities;

public class SimpleFollower : MonoBehaviour
{
	[SerializeField]
	private Transform _target;

	public Transform target
	{
		get { return _target; }
		set { _target = value; }
	}

	private void LateUpdate()
	{
		if (null != _target)
			transform.position = _target.position;
	}
}
