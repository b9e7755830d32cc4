/*
 * Overrides the attached Rigidbody2D inertia with the serialized value once, in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class InertiaInitializer : MonoBehaviour
{
    [SerializeField]
    private float _inertia = 1.0f;

    private void Awake()
    {
        GetComponent<Rigidbody2D>().inertia = _inertia;
    }
}
