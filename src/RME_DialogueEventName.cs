using UnityEngine;

/// <summary>
/// Three dialogue event names, including paired lock and unlock zone events.
/// </summary>
public enum RME_DialogueEventName
{
    ChuNoticedMeteorite,
    LockZones,
    UnlockZones,
}
