/*
 * Component that marks a collider's object with a surface type and a particle type, defaulting to
 * ground and DEFAULT. Get finds this component on the object of a given 2D collider.
 */
using UnityEngine;

public abstract class BaseSurface : MonoBehaviour
{
    public SurfaceType type
    {
        get { return _type; }
    }

    public SurfaceParticlesType particlesType
    {
        get { return _particlesType; }
    }

    [SerializeField] protected SurfaceTypeStableEnum _type = SurfaceType.Ground;
    [SerializeField] protected SurfaceParticlesTypeStableEnum _particlesType = SurfaceParticlesType.DEFAULT;

    public static BaseSurface Get(Collider2D other)
    {
        // Returns null when the collider's object carries no BaseSurface.
        return ((Component)other).GetComponent<BaseSurface>();
    }
}
