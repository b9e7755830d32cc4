/*
 * Contract for objects that expose a single parameterless Recycle operation.
 */
using UnityEngine;

public interface IRecyclable
{
    void Recycle();
}
