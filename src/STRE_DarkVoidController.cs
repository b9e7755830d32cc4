/*
 * Guards the way out of the inside part: its trigger collider stays off until the manager raises
 * onEnterInside. When the player touches it without the music player grabbed, an exit popup offers
 * a push outward or back inside; once the music player is grabbed, the push outward and leaving
 * the inside part happen at once.
 */
using SC.Math;
using DALRITRO.Utilities;
using UnityEngine;

public class STRE_DarkVoidController : MonoBehaviour
{
    const float kPushDuration = 0.5f;

    Collider2D trigger;
    STRE_InsideChu _chu;

    private void Awake()
    {
        trigger = GetComponent<Collider2D>();
        trigger.enabled = false;

        Subscirbe();
        CaptureChu();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    void Subscirbe()
    {
        STRE_Manager.I.onEnterInside += OnEnter;
    }

    void Unsubscribe()
    {
        if (STRE_Manager.isDestroyed)
            return;

        STRE_Manager.I.onEnterInside -= OnEnter;
    }


    void OnEnter()
    {
        trigger.enabled = true;
    }

    void CaptureChu()
    {
        _chu = STRE_Manager.I.insideChu;
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Player"))
        {
            Vector2 playerPosition = collider.transform.position;

            if (!_chu.isMusicPlayerGrabbed)
            {
                System.Action exitAction = () => PushPlayer(PushDirection.Outside, playerPosition);
                System.Action stayAction = () => PushPlayer(PushDirection.Inside, playerPosition);

                STRE_Manager.I.ShowExitPopup(exitAction, stayAction);
            }
            else
            {
                PushPlayer(PushDirection.Outside, playerPosition);
                STRE_Manager.I.LeaveInsidePart();
            }
        }
    }

    enum PushDirection
	{
        Inside,
        Outside
	}

    void PushPlayer(PushDirection direction, Vector2 playerPosition)
    {
        // Only the horizontal side counts: Inside pushes away from the void on the player's side,
        // Outside flips x to push across it; a player at x 3 and a void at x 5 gives (-1, 0) for
        // Inside and (1, 0) for Outside.
        Vector2 awayDirection = playerPosition - (Vector2)transform.position;

        if (direction == PushDirection.Outside)
            awayDirection.x *= -1;

        awayDirection.y = 0;
        awayDirection.Normalize();

        _chu.Move((Vector2i)awayDirection, kPushDuration);
    }
}
