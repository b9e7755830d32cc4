using UnityEngine;

/// <summary>
/// A powerup a pet can pull in with its tongue: where it is, how far from its centre the tongue
/// sticks, and whether it is already being pulled.
/// </summary>
public interface ICatchablePowerup
{
	Transform transform { get; }

	float stickOffset { get; }

	bool isBeingPulled { get; set; }
}
