using UnityEngine;

/// <summary>
/// A generator that lays the ground surface along a path; it can be rebuilt from a moment on when
/// the path changes, and takes state points that switch it on or off along the way.
/// </summary>
public interface IGroundSurfaceGenerator
{
	BasePathGenerator pathGenerator { get; }

	void Rebuild(float fromMoment);

	void Rebuild(float fromMoment, float toMoment);

	void AddStatePoint(Transform point, bool state);
}
