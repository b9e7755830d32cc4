using UnityEngine;

/// <summary>
/// Something that can be put at a place at once.
/// </summary>
public interface ITeleportable
{
	void Teleport(Transform destination);
}
