/*
 * Tutorial variant of the hill obstacle that runs two vehicle triggers and a pointer alongside the
 * base lifecycle. The triggers are switched on at spawn and off at push, and each lifecycle call
 * is forwarded to the pointer after the base call.
 */
using UnityEngine;


namespace Tutorial
{
    public class TutorialHillObstacle : HillObstacle
    {
        [Header("Tutorial Triggers")]
        [SerializeField] private TutorialPauseVehicleTrigger      _pauseTrigger;
        [SerializeField] private TutorialModificatorVehicleTrigger _modificatorTrigger;
        [SerializeField] private TutorialPointer                  _pointer;

        /// <summary>
        /// The pointer must be instantiated before any OnSpawn, because spawning reads the parallax
        /// layer it looks up here.
        /// </summary>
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
