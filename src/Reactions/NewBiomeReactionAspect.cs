/*
 * Schedules one line at a random delay after Init when the active save slot is flagged as a new
 * biome. It is the counterpart of StartReactionAspect, which schedules only when that flag is
 * false, so for a given flag value only one of the two schedules anything.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace Reactions 
{
    public class NewBiomeReactionAspect : BaseReactionAspect
    {
        private CooldownTimer _timer = new CooldownTimer();

        [SerializeField]
        private FloatRange _delay;
        [SerializeField, Optional]
        private BaseDialogue _dialogue;

        public override void Init(ReactionController controller, ReactionAspectHolder holder)
        {
            base.Init(controller, holder);

            SchedulePlay();
        }

        public override void Clear()
        {
            base.Clear();

            _timer.Dispose();
        }

        private void SchedulePlay()
        {
            if (!isActive)
            {
                return;
            }

            if (SaveManager.I.activeSlot.isNewBiome && _dialogue != null)
            {
                float delay = _delay.Random();
                System.Action tick = () => Play(_dialogue);

                _timer.Run(delay, tick);
            }
        }
    } 
}
