/*
 * Feeds the ice-spike controller's no-hit event into the inherited miss handler through the
 * Subscribe and Unsubscribe hooks of ClashMissReactionAspect.
 */
using UnityEngine;

namespace Reactions 
{
    public class ClashSpikesMissReactionAspect : ClashMissReactionAspect
    {
        [SerializeField]
        private DDB.DDB_CrowIceSpikeController _spikes;

        protected override void Subscribe()
        {
            _spikes.onNoHit += OnNoHit;
        }

        protected override void Unsubscribe()
        {
            _spikes.onNoHit -= OnNoHit;
        }
    } 
}
