using UnityEngine;

/// <summary>
/// A pooled mushroom the generator places on the track surface.
/// </summary>
public interface IMushroomController
{
	void	Spawn(Vector2 point);
}
