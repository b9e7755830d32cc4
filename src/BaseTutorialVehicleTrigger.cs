/*
 * Re-arms a tutorial trigger each time it is enabled and turns its collider off while it is
 * disabled, so no trigger callbacks reach it then.
 */
using UnityEngine;

public abstract class BaseTutorialVehicleTrigger : MonoBehaviour
{
    [SerializeField] protected Collider2D _collider;
    protected bool _isTriggered;

    #region Unity API

    private void OnEnable()
    {
        _isTriggered = false;
        _collider.enabled = true;
    }

    private void OnDisable()
    {
        _collider.enabled = false;
    }

    #endregion
}
