/*
 * Stops billboard decoration from being generated while the billboards quest is active, on top of
 * the base conditions. The quest state is read once at Init, and a missing quest counts as not
 * active.
 */
using DALRITRO.Utilities;

public class ST_BillboardsDecorationGenerator : BillboardDecorationGenerator
{
    private bool _isBillboardsQuestActive = false;

    protected override bool _canGenerate => !_isBillboardsQuestActive && base._canGenerate;

    public override void Init()
    {
        base.Init();
        InitInternal();
    }

    private void InitInternal()
    {
        _isBillboardsQuestActive = false;

        Quest billboardQuest = QuestManager.I.GetQuest(QuestName.ST_Billboards);
        if (billboardQuest) {
            _isBillboardsQuestActive = billboardQuest.state == QuestState.Active;
        }
    }
}
