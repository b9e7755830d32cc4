/*
 * Base for quest obstacles. They may generate only while their quest is the active main quest, and
 * ask to be replaced otherwise. They report a pass through QuestObstaclePassInformer when the pass
 * trigger exits. Perform records success, stores a performed flag under saveKey and adds one done
 * step to the quest. On each pop the hint camera zone is enabled only while that flag is not yet
 * saved.
 */
using DALRITRO.Utilities;
using UnityEngine;
using WunderCameraExtra;

public abstract class BaseQuestObstacle : BaseObstacle, IQuestObstacle
{
    [SerializeField]
    [Optional]
    private WunderCameraZone _hintCameraZone;
    

    protected QuestObstaclePassState _passState = QuestObstaclePassState.Ignored;

    public abstract QuestName questName { get; }
    protected virtual QuestObstaclePerformSaveKey saveKey { get { return QuestObstaclePerformSaveKey.DUMMY; } }

    public QuestObstaclePassState passState { get { return _passState; } }

    public override bool canGenerate
    {
        get
        {
            var quest = UnityAutoSingleton<QuestManager, UnityAutoSingleton.ImmortalAspect>.I.mainQuest;
            // No main quest means no generation. A matching quest that is not Active also blocks
            // it.
            return null != quest && (quest.questName == questName && quest.state == QuestState.Active);
        }
    }

    protected BaseQuestObstacle()
    {
        _category = ObstacleCategory.Quest;
    }

    public virtual void Perform()
    {
        MarkPassed();
        UnityAutoSingleton<QuestManager, UnityAutoSingleton.ImmortalAspect>.I.IncreaseDoneStepsCount(questName, 1);
    }

    public override SpawnState CanSpawn(Vector2 point)
    {
        var defaultResult = base.CanSpawn(point);
        // Only an Ok base result is turned into Replace. Any other base result passes through
        // unchanged.
        if (SpawnState.Ok == defaultResult && !canGenerate)
        {
            return (SpawnState.Replace);
        }

        return (defaultResult);
    }

    public override void OnPassTrigger(ObstaclePassTriggerState state)
    {
        if (ObstaclePassTriggerState.Exit == state)
        {
            QuestObstaclePassInformer.InformOnPass(this);
        }
    }

    public override void OnPop()
    {
        base.OnPop();

        InitWunderCameraZone();

        // Reset on every pop, because pooled instances are reused and would otherwise keep the
        // previous run's state.
        _passState = QuestObstaclePassState.Ignored;
    }

    protected void InitWunderCameraZone()
    {
        // A DUMMY key means there is no stored flag, so the hint zone keeps whatever state it
        // already has.
        if (null == _hintCameraZone || QuestObstaclePerformSaveKey.DUMMY == saveKey)
        {
            return;
        }

        var isPerformed = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.questObstaclePerformStorage.isPerformed[(QuestObstaclePerformStorage.KeyStableEnum)saveKey];
        _hintCameraZone.state = (!(isPerformed));
    }

    protected void MarkPassed()
    {
        _passState = QuestObstaclePassState.Success;
        // Success is set even for DUMMY keys. Only the stored flag is skipped.
        if (QuestObstaclePerformSaveKey.DUMMY != saveKey)
        {
            UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.questObstaclePerformStorage.isPerformed[(QuestObstaclePerformStorage.KeyStableEnum)saveKey] = (true);
        }
    }
}
