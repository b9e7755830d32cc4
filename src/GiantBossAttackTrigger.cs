/*
 * Level obstacle that starts a boss tongue attack. When the vehicle body enters its 2D trigger, it
 * disables the trigger, raises the static onTrigger event with its configured tongue type, and
 * recycles itself. OnSpawn re-enables the trigger when the obstacle is reused.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;



public class GiantBossAttackTrigger : BaseObstacle {



    #region Static Properties



    public static event Action<GiantBaseTongue.Type> onTrigger;



    #endregion



    #region Inspector Fields



    [SerializeField]    private GiantBaseTongue.Type _type;
    [SerializeField]    private Collider2D _trigger;

    #endregion



    #region Properties



    public override bool    canGenerate => true;
    /// <summary>
    /// Each read returns a fresh random value between 0 and _generatorOffset.
    /// </summary>
    public override float   generatorOffset => UnityEngine.Random.Range(0f, _generatorOffset);

    #endregion



    #region Unity lifecycle



    private void OnTriggerEnter2D(Collider2D other) {
        var isVehicle = other.CompareTag("VehicleBody");
        if (isVehicle) {
            // The trigger is turned off before the event is raised, so further contacts in the
            // same pass can't raise it again.
            _trigger.enabled = false;
			onTrigger.InvokeSafe(_type);
			Recycle();
        }
    }



    #endregion



    #region API



    public override void OnSpawn(Vector2 point) {
        base.OnSpawn(point);

        _trigger.enabled = true;
    }



    /// <summary>
    /// Pass-trigger states are ignored; the attack is raised only from OnTriggerEnter2D.
    /// </summary>
    public override void OnPassTrigger(ObstaclePassTriggerState state) {

    }



    #endregion
}
