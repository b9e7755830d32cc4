/*
 * Tracks which surfaces a body touches, through both trigger and collision contacts with colliders
 * tagged Surface. It raises onEnter when a surface joins the set and onExit when it leaves. All
 * four callbacks share one set, so a surface reached by both routes fires onEnter once and fires
 * onExit on its first exit by either route.
 */
using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Utilities;

public class SurfaceContactReporter : MonoBehaviour
{
    private const string kTag = "Surface";

    public event System.Action<BaseSurface> onEnter;
    public event System.Action<BaseSurface> onExit;

    /// <summary>
    /// Returns the live set itself, so callers see the current contacts, and any change they make
    /// affects later events.
    /// </summary>
    public HashSet<BaseSurface> surfaces { get { return _surfaces; } }

    private HashSet<BaseSurface> _surfaces = new HashSet<BaseSurface>();

    #region Unity API
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(kTag))
        {
            BaseSurface surface = BaseSurface.Get(other);
            if (_surfaces.Add(surface))
            {
                DelegateUtility.InvokeSafe(onEnter, surface);
            }
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag(kTag))
        {
            BaseSurface surface = BaseSurface.Get(other);
            if (_surfaces.Remove(surface))
            {
                DelegateUtility.InvokeSafe(onExit, surface);
            }
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        var other = collision.collider;
        if (other.CompareTag(kTag))
        {
            BaseSurface surface = BaseSurface.Get(other);
            if (_surfaces.Add(surface))
            {
                DelegateUtility.InvokeSafe(onEnter, surface);
            }
        }
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        var other = collision.collider;
        if (other.CompareTag(kTag))
        {
            BaseSurface surface = BaseSurface.Get(other);
            if (_surfaces.Remove(surface))
            {
                DelegateUtility.InvokeSafe(onExit, surface);
            }
        }
    }
    #endregion
}
