using UnityEngine;

#pragma warning disable 649

/// <summary>
/// Collider on an NFB obstacle that the boss can react to; the obstacle turns it on when spawned
/// and off when pushed back or exploded.
/// </summary>
public class NFB_BossTrigger : MonoBehaviour
{
    [SerializeField] private Collider2D _trigger;

    public void Enable()
    {
        _trigger.enabled = true;
    }

    public void Disable()
    {
        _trigger.enabled = false;
    }
}
