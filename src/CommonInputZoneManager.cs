/*
 * Adds the inspector-assigned persistent zones after whatever zones the base manager captures.
 */
using System.Linq;
using UnityEngine;


public abstract class CommonInputZoneManager : InputZoneManager {
    [SerializeField]  InputZone[] _persistentZones;

    protected override InputZone[] CaptureZones() {
        return base.CaptureZones().Concat(_persistentZones).ToArray();
    }
}
