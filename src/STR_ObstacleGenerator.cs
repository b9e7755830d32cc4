using Quests;

/// <summary>
/// Obstacle generator bound to the pants quest type, and nothing more.
/// </summary>
public class STR_ObstacleGenerator : QuestPredictedObstacleGenerator<PantsQuest>
{}
