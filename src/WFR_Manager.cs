/*
 * A usual race manager that, after the base start, gives the vehicle to the event controller and
 * then initialises the sleeper quest; both are exposed read-only.
 */
using UnityEngine;

using Race;
using Quests.SleeperInternal;

public class WFR_Manager : BaseUsualRaceManager
{
    [Header("WFR Spec.")]
    [SerializeField]
    private SleeperQuestContoller   _sleeperQuest;
    public SleeperQuestContoller sleeperQuest => _sleeperQuest;

    [SerializeField]
    private WFE_Controller          _eventController;
    public WFE_Controller eventController => _eventController;

    protected override void StartInternal()
    {
        base.StartInternal();


        _eventController.Init(_vehicle);
        _sleeperQuest.Init();
    }
}
