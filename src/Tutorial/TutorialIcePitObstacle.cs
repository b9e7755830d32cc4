/*
 * Tutorial variant of the ice pit obstacle that enables its pause and modificator triggers on
 * spawn, disables them on push, and forwards every lifecycle call to its pointer after the base
 * obstacle handles it.
 */
using UnityEngine;


namespace Tutorial
{
    public class TutorialIcePitObstacle : IcePitObstacle
    {
        [Header("Tutorial Triggers")]
        [SerializeField] private TutorialPauseVehicleTrigger _pauseTrigger;
        [SerializeField] private TutorialModificatorVehicleTrigger _modificatorTrigger;
        [SerializeField] private TutorialPointer _pointer;

        public override void OnInstantiate()
        {
            base.OnInstantiate();

            _pointer.OnInstantiate();
        }

        public override void OnSpawn(Vector2 point)
        {
            base.OnSpawn(point);

            _pauseTrigger.enabled = true;
            _modificatorTrigger.enabled = true;

            _pointer.OnSpawn(point);
        }

        /// <summary>
        /// Pop does not re-enable the triggers; they come back only with the next OnSpawn.
        /// </summary>
        public override void OnPush()
        {
            base.OnPush();

            _pauseTrigger.enabled = false;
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
