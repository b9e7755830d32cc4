/*
 * Base for a marker placed at a set distance along a race. Init records its index among all
 * markers and hides it, and Spawn places it at a point shifted by the preset offset. The first
 * contact with a collider tagged "VehicleBody" after each spawn raises onPass.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

public abstract class BaseDistanceMarker : MonoBehaviour, IRecyclable
{
	/// <summary>
	/// Static, so one subscription hears every marker. The arguments are the marker's index, the
	/// total count and the distance given to Spawn.
	/// </summary>
	public static event Action<int, int, float> onPass;

	protected Transform _transform;
	protected float _actualDistance;
	protected int _index;
	protected int _total;

	private bool _isPassed;

	protected abstract BaseDistanceMarkerPreset basePreset { get; }

	public int index => _index;
	public int total => _total;
	public float actualDistance => _actualDistance;

	public virtual void Init(int index, int total)
	{
		_index = index;
		_total = total;
		_transform = transform;
		gameObject.SetActive(false);
	}

	public virtual void Spawn(Vector3 point, float actualDistance)
	{
		_actualDistance = actualDistance;
		_isPassed = false;
		_transform.position = point + basePreset.offset;
	}

	public abstract void Recycle();

	private void OnTriggerEnter2D(Collider2D other)
	{
		// Fires once per spawn; _isPassed is reset in Spawn, so a recycled marker reports
		// again.
		if (!_isPassed && other.CompareTag("VehicleBody"))
		{
			_isPassed = true;
			onPass.InvokeSafe(_index, _total, _actualDistance);
		}
	}
}
