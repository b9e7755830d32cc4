using UnityEngine;

/// <summary>
/// Marker what begins Chuchunya's possible attack
/// </summary>
public class ChuchunyaAttackTrigger : BaseObstacle
{
    #region Inherited

    /// <summary>
    /// Placed by hand, so the generator must never pick it.
    /// </summary>
    public override  bool canGenerate  { get { return false; } }

    /// <summary>
    /// Intentionally empty. The vision trigger reacts to this marker; passing it does nothing.
    /// </summary>
    public override void OnPassTrigger(ObstaclePassTriggerState state)
    {
    }

    #endregion
}
