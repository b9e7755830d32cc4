/*
 * Reports a quest obstacle pass to the general informer first, then to quest-only listeners.
 */
using DALRITRO.Utilities;
using System;

public static class QuestObstaclePassInformer
{
    public static event Action<IQuestObstacle> onPass;

    public static void InformOnPass(IQuestObstacle obstacle)
    {
        BaseObstaclePassInformer.InformOnPass(obstacle);
        onPass.InvokeSafe(obstacle);
    }
}
