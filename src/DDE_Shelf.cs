/*
 * Shows a hidden object while the shelf is unlocked or open and hides it when closed, checking
 * after each unlock and each unlocked click.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class DDE_Shelf : DDE_LockedObject
{
    [SerializeField]
    private GameObject _hiddenObj;

    private bool _isOpened;

    public override void UseKey()
    {
        base.UseKey();
        HiddenObjectInteraction();
    }

    protected override void OnUnlockedObjInteraction()
    {
        base.OnUnlockedObjInteraction();
        HiddenObjectInteraction();
    }

    private void HiddenObjectInteraction()
    {
        // Runs after the base call, so it sees the state that call just set: UseKey gives Unlocked
        // (shown), then Open (shown), then Close (hidden).
        bool isOpening = (_currentState == State.Open || _currentState == State.Unlocked);
        _hiddenObj.SetActive(isOpening);
    }
}
