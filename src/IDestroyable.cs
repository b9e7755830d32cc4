using UnityEngine;

// Used to destroy object.
public interface IDestroyable
{
    /// <summary>
    /// Implementers perform their own teardown when this is called.
    /// </summary>
    void Destroy();
}
