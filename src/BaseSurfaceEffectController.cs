/*
 * Non-generic base for surface effect controllers. Subclasses link a contact reporter to effect
 * objects keyed by particle type. Init marks the controller inactive and hides its GameObject.
 */
using UnityEngine;

using System.Collections.Generic;

public abstract class BaseSurfaceEffectController : MonoBehaviour
{
    public abstract void Link(SurfaceContactReporter reporter, Dictionary<SurfaceParticlesType, GameObject> effectObjects);

    public void Init()
    {
        _isActive = false;
        // The GameObject is cached so later toggling does not go through the gameObject property
        // again.
        _gameObject = gameObject;

        _gameObject.SetActive(false);
    }

    protected bool _isActive;
    protected bool _isLinked;
    protected GameObject _gameObject;

    protected SurfaceContactReporter _reporter;
}
