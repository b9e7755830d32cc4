/*
 * Shows the repair box's state through two sprite renderers. Wait hides the header and shows the
 * shadow; Repair and Go show the header with their own sprite and hide the shadow.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
public class FBL_RepairBox : LND_BaseRepairBox
{
    [SerializeField]
    SpriteRenderer _headerRenderer;

    [SerializeField]
    SpriteRenderer _shadowRenderer;

    [SerializeField]
    Sprite _repairSprite;

    [SerializeField]
    Sprite _goSprite;



    public override void SetState(LND_RepairBoxState state)
    {
        // Values without a case are ignored and leave _state and the renderers unchanged.
        switch (state)
        {
            case LND_RepairBoxState.Wait:   OnWait();   break;
            case LND_RepairBoxState.Repair: OnRepair(); break;
            case LND_RepairBoxState.Go:     OnGo();     break;
        }
    }

    void OnWait()
    {
        _state = LND_RepairBoxState.Wait;

        _headerRenderer.enabled = false;
        _shadowRenderer.enabled = true;
    }

    void OnRepair()
    {
        _state = LND_RepairBoxState.Repair;

        _headerRenderer.sprite  = _repairSprite;
        _headerRenderer.enabled = true;
        _shadowRenderer.enabled = false;
    }

    void OnGo()
    {
        _state = LND_RepairBoxState.Go;

        _headerRenderer.sprite  = _goSprite;
        _headerRenderer.enabled = true;
        _shadowRenderer.enabled = false;
    }
}
}
