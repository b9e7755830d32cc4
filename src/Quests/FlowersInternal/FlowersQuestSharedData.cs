/*
 * Scriptable asset used as an event channel: collection code calls the two methods, and listeners
 * on the events hear of a right flower, with whether the quest is now complete, or of a wrong one,
 * by colour.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace Quests.FlowersInternal
{
  [CreateAssetMenu(
    menuName = "ScriptableObjects/Race/Special/FlowersQuestSharedData",
    fileName = "FlowersQuestSharedData")]
  public class FlowersQuestSharedData : ScriptableObject
  {
    public event Action<FlowersQuest.Color, bool> rightFlowerCollected;
    public event Action<FlowersQuest.Color> wrongFlowerCollected;

    public void OnRightFlowerCollect(FlowersQuest.Color color, bool isQuestComplete)
    {
      rightFlowerCollected.InvokeSafe(color, isQuestComplete);
    }

    public void OnWrongFlowerCollect(FlowersQuest.Color color)
    {
      wrongFlowerCollected.InvokeSafe(color);
    }
  }
}
