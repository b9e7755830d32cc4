/*
 * Static hub that raises onPass whenever any obstacle is reported as passed.
 */
using DALRITRO.Utilities;
using System;

public static class BaseObstaclePassInformer
{
    public static event Action<IObstacle> onPass;

    public static void InformOnPass(IObstacle obstacle)
    {
        onPass.InvokeSafe(obstacle);
    }
}
