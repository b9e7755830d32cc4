using System;
using UnityEngine;

/// <summary>
/// Serializable pair of Vector2 bounds; Random draws each component on its own.
/// </summary>
[Serializable]
public struct Vector2Range
{
	public Vector2 min;
	public Vector2 max;

	public Vector2Range(Vector2 min, Vector2 max)
	{
		this.min = min;
		this.max = max;
	}
}
