/*
 * Tracks the rain quest during a race. While the quest is active, each time a rainy powerup turns
 * on it adds a done step. When that quest completes, it starts the special rainbow weather after a
 * delay. Start subscribes only for an active quest, but OnDestroy removes both handlers anyway,
 * which C# events allow even if they were never added.
 */
using UnityEngine;
using Weather;
using DALRITRO.Utilities;
using Quests;

public class DDR_RainQuest : MonoBehaviour
{
    private const QuestName kQuestName = QuestName.DD_Rain;

    [SerializeField]
    private float _rainbowDelay = 8.0f;

    private Quest _quest = null;

    private WeatherController _weatherController = null;

    private void Start()
    {
        _weatherController = BaseRaceManager.I.weatherController;
        _quest = QuestManager.I.GetQuest(QuestName.DD_Rain);

        if (_quest && QuestState.Active == _quest.state)
        {
            Subscribe();
        }
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void ShowRainbow()
    {
        _weatherController.Begin(WeatherType.SpecialRainbow);
    }

    #region Handlers
    private void OnRainStateChanged(bool state)
    {
        // Only switching on counts; switching off adds no step.
        if (state)
        {
            QuestManager.I.IncreaseDoneStepsCount(_quest);
        }
    }

    private void OnComplete(Quest quest)
    {
        // Completion events arrive for every quest, so only the instance fetched in Start triggers
        // the rainbow.
        if(ReferenceEquals(quest, _quest))
        {
            CoroutineUtility.Invoke(this, ShowRainbow, _rainbowDelay, false);
        }
    }
    #endregion

    #region Subscription
    private void Subscribe()
    {
        RainyPowerup.onStateChange += OnRainStateChanged;
        QuestManager.onQuestCompleted += OnComplete;
    }

    private void Unsubscribe()
    {
        RainyPowerup.onStateChange -= OnRainStateChanged;
        QuestManager.onQuestCompleted -= OnComplete;
    }
    #endregion
}
