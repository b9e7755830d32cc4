/*
 * Routes 2D trigger entries on this object's collider to two callbacks that Init supplies. A
 * collider tagged "DistanceMarker" that has a BaseDistanceMarker goes to the marker callback, and
 * one tagged "Damager" that has a ChuchunyaAttackTrigger goes to the attack callback. The collider
 * is fetched in Awake, so trigger and state work only after Awake has run.
 */
using UnityEngine;

using DALRITRO.Utilities;

public class ChuchunyaVisionTrigger : MonoBehaviour
{
    private Collider2D _trigger;
    private System.Action<BaseDistanceMarker> _onMarker;
    private System.Action<ChuchunyaAttackTrigger> _onAttack;

    public Collider2D trigger => _trigger;
    /// <summary>
    /// Toggles the collider's enabled flag; while it is off, no new trigger entries arrive.
    /// </summary>
    public bool state
    {
        get => _trigger.enabled;
        set => _trigger.enabled = value;
    }

    private void Awake()
    {
        _trigger = GetComponent<Collider2D>();
    }

    /// <summary>
    /// Must run before the first marker entry, since _onMarker is called with a plain Invoke.
    /// </summary>
    public void Init(System.Action<BaseDistanceMarker> onMarker, System.Action<ChuchunyaAttackTrigger> onAttack)
    {
        _onMarker = onMarker;
        _onAttack = onAttack;
    }

    /// <summary>
    /// Both checks run for each entering collider, so one collider that matches both tags and
    /// components fires both callbacks.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        CheckDistanceMarker(other);
        CheckAttackTrigger(other);
    }

    private void CheckDistanceMarker(Collider2D other)
    {
        if (other.CompareTag("DistanceMarker"))
        {
            BaseDistanceMarker marker = other.GetComponent<BaseDistanceMarker>();
            if (null != marker)
            {
                _onMarker.Invoke(marker);
            }
        }
    }

    private void CheckAttackTrigger(Collider2D other)
    {
        if (other.CompareTag("Damager"))
        {
            ChuchunyaAttackTrigger trigger = other.GetComponent<ChuchunyaAttackTrigger>();
            if (null != trigger)
            {
                _onAttack.InvokeSafe(trigger);
            }
        }
    }
}
