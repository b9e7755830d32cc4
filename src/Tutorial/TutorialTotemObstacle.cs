/*
 * Tutorial variant of the wooden totem obstacle that enables its pause and modificator triggers on
 * spawn, disables them on push, and forwards each lifecycle call to its pointer.
 */
using UnityEngine;


namespace Tutorial
{
    public class TutorialTotemObstacle : WoodenTotemObstacle
    {
        [Header("Tutorial Triggers")]
        [SerializeField] private TutorialPauseVehicleTrigger      _pauseTrigger;
        [SerializeField] private TutorialModificatorVehicleTrigger _modificatorTrigger;
        [SerializeField] private TutorialPointer                  _pointer;

        public override void OnInstantiate()
        {
            base.OnInstantiate();

            _pointer.OnInstantiate();
        }

        public override void OnSpawn(Vector2 point)
        {
            base.OnSpawn(point);

            _pauseTrigger.enabled      = true;
            _modificatorTrigger.enabled = true;

            _pointer.OnSpawn(point);
        }

        /// <summary>
        /// Disabling both triggers here means no tutorial trigger stays enabled between a push and
        /// the next spawn.
        /// </summary>
        public override void OnPush()
        {
            base.OnPush();

            _pauseTrigger.enabled      = false;
            _modificatorTrigger.enabled = false;

            _pointer.OnPush();
        }

        public override void OnPop()
        {
            base.OnPop();

            _pointer.OnPop();
        }
    }
}
