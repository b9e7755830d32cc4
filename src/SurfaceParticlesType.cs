using UnityEngine;

/// <summary>
/// Particle kinds; DEFAULT and NONE come first, with values zero and one.
/// </summary>
public enum SurfaceParticlesType
{
    DEFAULT,
    NONE,
    Mud,
    Ice,
    Wood,
    Oil,
    Lava,
    LightSand,
    Ash,
}
