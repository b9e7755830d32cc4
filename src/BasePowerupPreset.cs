/*
 * Base asset for powerup settings, with a spawn offset that defaults to half a unit up.
 */
using UnityEngine;

public abstract class BasePowerupPreset : ScriptableObject
{
    public Vector3 offset
    {
        get { return _offset; }
    }

    [SerializeField] private Vector3 _offset = new Vector3(0f, 0.5f, 0f);
}
