/*
 * Reaction controller that keeps one of two passenger-specific aspect lists active at a time. Init
 * builds three sets: the yeti list, the yowie list, and every remaining base aspect. It then picks
 * a random starting passenger, enabling that passenger's list and disabling the other, and only
 * after that calls base Init. After each successful Play, an aspect from one passenger's set hands
 * the passenger over to the other, so the two lists take turns. Aspects in the usual set, or in
 * none of the sets, change nothing.
 */
using System.Collections.Generic;
using DALRITRO.Utilities;
using UnityEngine;

namespace MIVOTRA
{
    public class MIVOTRA_ReactionController : Reactions.ReactionController
    {
        [SerializeField]
        private Reactions.ReactionAspectList _yetiAspects = null;

        [SerializeField]
        private Reactions.ReactionAspectList _yowieAspects = null;

        private HashSet<Reactions.BaseReactionAspect> _usualAspectSet;
        private HashSet<Reactions.BaseReactionAspect> _yetiAspectSet;
        private HashSet<Reactions.BaseReactionAspect> _yowieAspectSet;
        private Passenger _currentPassenger;

        public override void Init(Dependency dependency)
        {
            // The sets and enabled states are prepared before base.Init runs, so the base starts
            // with one passenger's aspects already switched off.
            InitAspects();
            InitCurrentPassenger();
            base.Init(dependency);
        }

        public override bool Play(BaseDialogue dialogue, Reactions.BaseReactionAspect aspect)
        {
            // The passenger changes only when the base reports that the reaction actually played.
            bool state = base.Play(dialogue, aspect);
            if (state) {
                UpdateAspectsState(aspect);
            }
            return state;
        }

        /// <summary>
        /// Example: a yeti aspect plays, so the passenger becomes Yowie, the yowie aspects are
        /// enabled and the yeti aspects are disabled. The next yowie reaction swaps them back. The
        /// usual set is checked first and returns early.
        /// </summary>
        private void UpdateAspectsState(Reactions.BaseReactionAspect aspect)
        {
            if (_usualAspectSet.Contains(aspect)) {
                return;
            }

            if (_yetiAspectSet.Contains(aspect)) {
                SetCurrentPassenger(Passenger.Yowie);
                return;
            }

            if (_yowieAspectSet.Contains(aspect)) {
                SetCurrentPassenger(Passenger.Yeti);
                return;
            }
        }

        private void InitAspects()
        {
            _yetiAspectSet = CreateAspectSet(_yetiAspects);
            _yowieAspectSet = CreateAspectSet(_yowieAspects);
            // Flattens the base holders into their aspects so that the usual set can be built from
            // them.
            var aspects = _aspects.ConvertToArray((holder) => {
                return holder.aspect;
            }) ;
            // Any aspect listed in either passenger list is removed from the usual set, even if it
            // also appears in the base list.
            _usualAspectSet = ExcludeAspects(
                aspects,
                _yetiAspectSet, _yowieAspectSet);
        }

        private void InitCurrentPassenger()
        {
            // Starts on a random enum value, so either list may be active first.
            var passenger = EnumUtility.Random<Passenger>();
            SetCurrentPassenger(passenger);
        }

        private void SetCurrentPassenger(Passenger passenger)
        {
            _currentPassenger = passenger;
            switch (_currentPassenger) {
                case Passenger.Yeti:
                    SetAspectState(_yetiAspects, true);
                    SetAspectState(_yowieAspects, false);
                    break;
                case Passenger.Yowie:
                    SetAspectState(_yowieAspects, true);
                    SetAspectState(_yetiAspects, false);
                    break;
            }
        }

        /// <summary>
        /// Toggles each aspect's enabled flag. Entries listed twice are simply set twice.
        /// </summary>
        private void SetAspectState(IList<Reactions.BaseReactionAspect> aspects, bool state)
        {
            for (int i = 0, count = aspects.Count; i < count; i++) {
                aspects[i].enabled = state;
            }
        }

        private HashSet<Reactions.BaseReactionAspect> CreateAspectSet(IList<Reactions.BaseReactionAspect> list)
        {
            return new HashSet<Reactions.BaseReactionAspect>(list);
        }

        /// <summary>
        /// Starts from a copy of the list, so duplicates collapse, then removes each excluded set
        /// in turn with ExceptWith.
        /// </summary>
        private HashSet<Reactions.BaseReactionAspect> ExcludeAspects(IList<Reactions.BaseReactionAspect> list, params HashSet<Reactions.BaseReactionAspect>[] excludes)
        {
            var set = new HashSet<Reactions.BaseReactionAspect>(list);
            foreach (var exclude in excludes) {
                set.ExceptWith(exclude);
            }
            return set;
        }

        private enum Passenger
        {
            Yeti,
            Yowie
        }
    }
}
