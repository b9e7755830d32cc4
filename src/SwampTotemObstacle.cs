/*
 * Wooden totem variant whose Cancel always passes false to the base, whatever withSurface the
 * caller gave.
 */
using Shapes;
using UnityEngine;
using DALRITRO.Utilities;
public class SwampTotemObstacle : WoodenTotemObstacle
{
    public override void Cancel(bool withSurface = true) 
    {
        base.Cancel(false);
    }
}
