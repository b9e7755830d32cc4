/*
 * Advances the mushroom quest's done-step count each time the money amount rises, but only while
 * that quest is the main quest. Start checks the quest first and destroys the object when it is
 * not active, so the guard in Subscribe then skips subscribing.
 */
using UnityEngine;

public class MushroomQuestController : MonoBehaviour
{
    private const QuestName kQuestName = QuestName.NF_Mushrooms;

    private bool _isQuestActive;
    /// <summary>
    /// Starts below zero so the first reported amount, zero included, counts as a rise.
    /// </summary>
    private int _oldAmount = -1;

    private void Start()
    {
        CheckQuest();
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    #region Subscription

    private void Subscribe()
    {
        if (_isQuestActive)
        {
            ItemManager.onMoneyAmountChanged += OnMoneyAmountChanged;
        }
    }

    private void Unsubscribe()
    {
        if (_isQuestActive)
        {
            ItemManager.onMoneyAmountChanged -= OnMoneyAmountChanged;
        }
    }

    private void OnMoneyAmountChanged(int newAmount)
    {
        if (newAmount > _oldAmount)
        {
            QuestManager.I.IncreaseDoneStepsCount(kQuestName);
            _oldAmount = newAmount;
        }
    }

    #endregion

    #region Check

    private void CheckQuest()
    {
        var quest = QuestManager.I.mainQuest;
        _isQuestActive = quest && quest.questName == kQuestName;
        if (false == _isQuestActive)
        {
            Destroy(gameObject);
        }
    }

    #endregion
}
