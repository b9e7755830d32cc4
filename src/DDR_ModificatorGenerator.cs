/*
 * Extends the usual modificator generator with a one-off battery, offered only while the main
 * quest is the battery quest. A battery counts as generated until it is refused, and refusing it
 * makes it available again.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class DDR_ModificatorGenerator : UsualModificatorGenerator
{
    [SerializeField]
    private float _batteryProbability = 0.25f;

    private bool _isBatteryGenerated = false;
    private bool _canGenerateBattery = false;

    public override bool canGenerate
    {
        get
        {
            return canGenerateBattery || base.canGenerate;
        }
    }

    private bool canGenerateBattery
    {
        get
        {
            return !_isBatteryGenerated && _canGenerateBattery;
        }
    }

    public override void Init()
    {
        base.Init();

        Quest quest = QuestManager.I.mainQuest;
        _canGenerateBattery = quest && quest.questName == QuestName.DD_Battery;
    }

    public override void Refuse(ModificatorName name)
    {
        if(ModificatorName.Battery == name)
        {
            _isBatteryGenerated = false;
            return;
        }

        base.Refuse(name);
    }

    protected override ModificatorName GenerateInternal()
    {
        // Because | binds tighter than &&, this reads (lucky roll | base exhausted) && battery
        // available, and the roll is always taken. With probability 0.25 and the base still able
        // to generate, a pending battery wins about a quarter of the time; once the base is
        // exhausted it always wins.
        if(RandomUtility.GetLucky(_batteryProbability) | !base.canGenerate && canGenerateBattery)
        {
            _isBatteryGenerated = true;
            return ModificatorName.Battery;
        }

        return base.GenerateInternal();
    }
}
