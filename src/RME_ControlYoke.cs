/*
 * Copies the wheel's rotation onto a control yoke and then snaps its handle to the rotated handle
 * point, so UpdateHandle must run after UpdateRotation.
 */
using UnityEngine;

public class RME_ControlYoke : MonoBehaviour
{
    [SerializeField] private Transform _transform;
    [SerializeField] private Transform _handlePoint;
    [SerializeField] private Transform _handle;

    public Transform rotTransform => _transform;

    public void UpdateHandle()
    {
        _handle.position = _handlePoint.position;
    }

    public void UpdateRotation(Quaternion rot)
    {
        _transform.localRotation = rot;
    }
}
