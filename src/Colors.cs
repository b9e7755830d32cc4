using UnityEngine;

/// <summary>
/// Named colours that the engine's Color does not have.
/// </summary>
public static class Colors
{
	public static readonly Color Gold = new Color(1f, 0.843f, 0f, 1f);
	public static readonly Color Red = new Color(1f, 0f, 0f, 1f);
}
