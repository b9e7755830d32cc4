/*
 * A mole damager that a tornado boss trigger can also hit. The boss trigger is enabled for each
 * run and disabled by the hit, so the tornado strikes at most once per run.
 */
using System;
using Obstacles.MoleInternal;
using UnityEngine;

namespace TornadoBossObstacles
{
    public class STB_MoleDamager : MoleDamager
    {
        [Header("STB Spec.")]
        [SerializeField] private STB_ObstacleBossTrigger _bossTrigger = null;

        public override void Init(Action onVehicleHit)
        {
            base.Init(onVehicleHit);
            // The boss trigger calls Hit, the same path as the base hit handling.
            _bossTrigger.Init(Hit);
        }

        public override void Run(float speed, float distance, float startOffset)
        {
            base.Run(speed, distance, startOffset);
            _bossTrigger.state = true;
        }

        protected override void Hit()
        {
            base.Hit();
            // Switched off after the base hit so the tornado cannot hit the mole again until the
            // next Run.
            _bossTrigger.state = false;
        }
    }
}
