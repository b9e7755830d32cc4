/*
 * Quest-predicted obstacle generator bound to GirlfriendQuest, adding nothing to the generic base.
 */
using Quests;

public class SWR_ObstacleGenerator : QuestPredictedObstacleGenerator<GirlfriendQuest>
{}
