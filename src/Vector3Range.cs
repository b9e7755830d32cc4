using System;
using UnityEngine;

/// <summary>
/// Serializable pair of Vector3 bounds; Random draws each component on its own.
/// </summary>
[Serializable]
public struct Vector3Range
{
	public Vector3 min;
	public Vector3 max;

	public Vector3Range(Vector3 min, Vector3 max)
	{
		this.min = min;
		this.max = max;
	}
}
