/*
 * Activates billboards only if the billboards quest was completed at the time this decoration was
 * instantiated. The quest state is read once per instantiation, so a later change is seen only on
 * the next one.
 */
using Quests.BillboardsInternal;
using DALRITRO.Utilities;

public class ST_BillboardDecoration : BillboardDecoration
{
    private bool _isBillboardsQuestCompleted = false;

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        InitInternal();
    }

    protected override void ActivateBillboard(BillboardsBaseBillboard billboard)
    {
        if (_isBillboardsQuestCompleted) {
            billboard.Activate(true);
        }
    }

    private void InitInternal()
    {
        _isBillboardsQuestCompleted = false;

        // If no quest is found, the flag stays false and no billboard is activated.
        Quest billboardQuest = QuestManager.I.GetQuest(QuestName.ST_Billboards);
        if (billboardQuest) {
            _isBillboardsQuestCompleted = billboardQuest.state == QuestState.Completed;
        }
    }
}
