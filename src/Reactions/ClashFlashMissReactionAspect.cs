/*
 * Feeds the flash controller's no-hit event into the inherited miss handler through the Subscribe
 * and Unsubscribe hooks of ClashMissReactionAspect.
 */
using UnityEngine;

namespace Reactions 
{
    public class ClashFlashMissReactionAspect : ClashMissReactionAspect
    {
        [SerializeField]
        private DDB.DDB_FlashController _flash;

        protected override void Subscribe()
        {
            _flash.onNoHit += OnNoHit;
        }

        protected override void Unsubscribe()
        {
            _flash.onNoHit -= OnNoHit;
        }
    } 
}
