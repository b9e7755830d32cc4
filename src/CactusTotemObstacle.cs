/*
 * Cactus totem obstacle that can count toward the DD_CactusJuice quest. OnInstantiate decides once
 * whether the active main quest matches; if it does, OnPassTrigger reports a quest outcome through
 * the informer instead of running the base pass logic. Perform credits at most one quest step per
 * spawn, because OnPop clears the flag. Each spawn may show a left and a right hand on random
 * cactus parts.
 */
using DALRITRO.Utilities;
using Obstacles.TotemInternal;
using UnityEngine;

public class CactusTotemObstacle : BaseTotemObstacle, IQuestObstacle
{
    [Header("Cactus")]
    [SerializeField]
    private TotemPreset _preset = null;
    [SerializeField]
    private MushroomCactusTotemPart _mushroomPart = null;

    private bool _isQuest = false;
    private bool _isPerformed = false;

    public QuestName questName { get { return QuestName.DD_CactusJuice; } }
    QuestObstaclePassState IQuestObstacle.passState { get { return _questPassState; } }

    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);

        SpawnHands();
    }

    public override void OnInstantiate()
    {
        base.OnInstantiate();

        DetermineQuestOrNot();
    }

    private void DetermineQuestOrNot()
    {
        QuestManager questManager = UnityAutoSingleton<QuestManager>.I;
        // Evaluated only at instantiation, so a pooled instance keeps this answer across respawns.
        _isQuest = questManager.hasMainQuest && questManager.mainQuest.questName == questName;
    }

    public override void OnPop()
    {
        base.OnPop();
        _isPerformed = false;
    }

    public void Perform()
    {
        if (_isPerformed)
        {
            return;
        }

        _isPerformed = true;
        UnityAutoSingleton<QuestManager>.I.IncreaseDoneStepsCount(questName, 1);
    }

    protected override void SetBasePreset()
    {
        _basePreset = _preset;
    }

    private void SpawnHands()
    {
        // The flag is set when the mushroom part is in the stack, and index then excludes it from
        // hand picks; when the part is absent, index stays int.MaxValue.
        bool withoutMushroomCactus = false;
        int index = int.MaxValue;

        for (int i = 0; i < _stackedParts.Count; i++)
        {
            if (_stackedParts[i] == _mushroomPart)
            {
                index = i;
                withoutMushroomCactus = true;
            }
        }

        // Each hand gets its own coin flip, and both hands can land on the same part.
        if (RandomUtility.trueOrFalse)
        {
            CactusTotemPart cactus = (CactusTotemPart)(withoutMushroomCactus
                ? _stackedParts.RandomExcept(index)
                : _stackedParts.Random());

            cactus.ShowLeftHand();
        }

        if (RandomUtility.trueOrFalse)
        {
            CactusTotemPart cactus = (CactusTotemPart)(withoutMushroomCactus
                ? _stackedParts.RandomExcept(index)
                : _stackedParts.Random());

            cactus.ShowRightHand();
        }
    }

    public override void OnPassTrigger(ObstaclePassTriggerState state)
    {
        if (_isQuest)
        {
            if (_isPerformed)
            {
                _questPassState = QuestObstaclePassState.Success;
            }
            else
            {
                // Without a Perform call, an Undefined or Passive pass fails the quest; any other
                // pass state is recorded as Ignored.
                switch (_passState)
                {
                    case UsualObstaclePassState.Undefined:
                    case UsualObstaclePassState.Passive:
                        _questPassState = QuestObstaclePassState.Failure;
                        break;

                    default:
                        _questPassState = QuestObstaclePassState.Ignored;
                        break;
                }
            }

            QuestObstaclePassInformer.InformOnPass(this);
        }
        else
        {
            base.OnPassTrigger(state);
        }
    }

    private QuestObstaclePassState _questPassState = QuestObstaclePassState.Ignored;
}
