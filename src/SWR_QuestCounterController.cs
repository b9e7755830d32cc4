/*
 * On Awake, swaps the default quest counter for the flowers one when the main quest is SW_Flowers.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class SWR_QuestCounterController : MonoBehaviour
{
    [SerializeField] private GameObject _defaultQuestCounter = default;
    [SerializeField] private GameObject _flowersQuestCounter = default;

    private void Awake()
    {
        var mainQuest = QuestManager.I.mainQuest;

        // With no main quest the check fails and both objects keep their scene states.
        if (mainQuest && (mainQuest.questName == QuestName.SW_Flowers))
        {
            _defaultQuestCounter.SetActive(false);
            _flowersQuestCounter.SetActive(true);
        }
    }
}
