/*
 * Input zone for a choice popup that turns a player's confirm or decline into a click on the
 * matching button, then locks itself; opening unlocks it.
 */
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class ChoicePopupZone : InputZone
{
    [SerializeField] private Button _confirmButton = default;
    [SerializeField] private Button _declineButton = default;

    public override ZoneName zoneName => ZoneName.ChoicePopup;

    public override void OnOpen()
    {
        base.OnOpen();
        Unlock();
    }

    public override void UpdateInput()
    {
        if (CheckMasterMenuForAllInputPlayers() == true)
        {
            return;
        }

        if (!isUnlocked)
        {
            return;
        }

        // Confirm wins if both are pressed in one update; Lock follows either click, and the
        // locked check above then skips later input.
        if (inputPlayer.confirm)
        {
            _confirmButton.onClick.Invoke();
            Lock();
        }
        else if (inputPlayer.decline)
        {
            _declineButton.onClick.Invoke();
            Lock();
        }
    }
}
