/*
 * Asks the clash controller to schedule an attack at random intervals, driven by ticks from the
 * base generator. Each tick compares the current moment with a stored target. Once the target is
 * reached, one attack is scheduled and a new target is set a random period after the previous
 * moment.
 */
namespace DDB {
    using DALRITRO.Utilities;
    using UnityEngine;

    public class DDB_AttackGenerator : TickableGenerator {

        private const float kHalf = 0.5f;

        [SerializeField]
        DDB_ClashController _clashController;

        [SerializeField]
        FloatRange _period = new FloatRange( 10f, 10f );

        //-----------------------------------------------------------------------------
        // Dynamic
        //-----------------------------------------------------------------------------
        float _nextMoment;

        protected override float momentOffset => 0f;

        void OnEnable() {
            SetNextMoment();
        }

        public override void Init() {
            base.Init();
            SetNextMoment();
        }

        protected override void Tack( float moment ) {
            if ( !isActiveAndEnabled ) {
                return;
            }

            // Uses >= so a tick that overshoots the target still fires once rather than being
            // skipped.
            if ( moment >= _nextMoment ) {
                _clashController.ScheduleAttack();
                SetNextMoment();
            }
        }

        private void SetNextMoment() {
            // With the default period range of 10 to 10, attacks come every 10 moment units.
            _nextMoment = _prevMoment + _period.Random();
        }

    }

}
