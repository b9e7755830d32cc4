/*
 * Plays a line when the controller's vehicle takes ordinary damage, choosing between a shared
 * regular pool and lines filed under the damager's type. Init caches the vehicle, optionally
 * records which damager types have special lines, and subscribes; Clear unsubscribes. A weighted
 * roll decides which kind is tried first. The other kind is tried as a fallback unless the
 * regular-only-if-special option is set.
 */
using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions 
{
    public class UsualDamageReactionAspect : BaseReactionAspect
    {
        [UnityEngine.Range(0f, 1f)]
        [SerializeField]
        protected float _regularVsSpecialRatio = 0.5f;

        /// <summary>
        /// When set, regular lines are offered only for damager types that appear in the special
        /// container, and no cross fallback happens.
        /// </summary>
        [SerializeField]
        protected bool _useRegularOnlyIfInSpecial;

        [SerializeField]
        protected DialogueContainer _regularDialogues;

        [SerializeField]
        protected DamagerDialogueContainer _specialDialogues;

        protected BaseVehicleController _vehicle;

        /// <summary>
        /// Filled only when the option above is set, and stays empty otherwise.
        /// </summary>
        protected HashSet<DamagerType> _damagersInSpecial = new HashSet<DamagerType>();

        public override void Init(ReactionController controller, ReactionAspectHolder holder)
        {
            base.Init(controller, holder);

            _vehicle = controller.dependency.vehicle;
            InitDamagersInSpecialIfRequired();

            Subscribe();
        }

        public override void Clear()
        {
            base.Clear();

            Unsubscribe();
        }

        protected BaseDialogue GetRandomRegularDialogue(IVehicleDamager damager)
        {
            BaseDialogue result = null;

            // Under the restriction, a damager type that is not listed gets no regular line at
            // all.
            if (_useRegularOnlyIfInSpecial && !_damagersInSpecial.Contains(damager.damagerType)) 
            {
                return result;
            }

            if (null != _regularDialogues)
            {
                BaseDialogue[] regulars = _regularDialogues.array;

                if (regulars.Length > 0)
                {
                    result = regulars.Random();
                }
            }

            return result;
        }

        protected BaseDialogue GetRandomSpecialDialogue(IVehicleDamager damager)
        {
            BaseDialogue result = null;
            BaseDialogue[] dialogues = null;

            if (_specialDialogues.TryGet(damager.damagerType, out dialogues) && dialogues.Length > 0)
            {
                result = dialogues.Random();
            }

            return result;
        }

        protected virtual BaseDialogue GetRandomDialogue(IVehicleDamager damager)
        {
            BaseDialogue result = null;

            bool success = RandomUtility.GetLucky(_regularVsSpecialRatio);

            if (success)
            {
                result = GetRandomSpecialDialogue(damager);
            }
            else
            {
                result = GetRandomRegularDialogue(damager);
            }

            // For example, with the restriction off, a true roll with no special entry for the
            // type moves on to the regular pool. With the restriction on, the first attempt's null
            // is final.
            if (!result && !_useRegularOnlyIfInSpecial)
            {
                if (success)
                {
                    result = GetRandomRegularDialogue(damager);
                }
                else
                {
                    result = GetRandomSpecialDialogue(damager);
                }
            }

            return result;
        }

        private bool PlayRandomDialogue(IVehicleDamager damager)
        {
            BaseDialogue dialogue = GetRandomDialogue(damager);
            // Play is reached only for a non-null dialogue; its result is returned, but OnDamage
            // ignores it.
            return dialogue && Play(dialogue);
        }

        protected virtual void OnDamage(IVehicleDamager damager)
        {
            if (damager != null)
            {
                PlayRandomDialogue(damager);
            }
        }

        private void InitDamagersInSpecialIfRequired()
        {
            if (_useRegularOnlyIfInSpecial)
            {
                // Reads the container's serialized list directly. Duplicate damager types collapse
                // in the HashSet, and repeated Init calls only add to it.
                DamagerDialogueContainer.DamagerDialogue[] dialogues = _specialDialogues.dialogues.list;
                for (int i = 0, length = dialogues.Length; i < length; i++)
                {
                    _damagersInSpecial.Add(dialogues[i].damager);
                }
            }
        }

        private void Subscribe()
        {
            _vehicle.onUsualDamage += OnDamage;
        }

        private void Unsubscribe()
        {
            if (null != _vehicle)
            {
                // Guarded so that Clear works even if Init never cached a vehicle.
                _vehicle.onUsualDamage -= OnDamage;
            }
        }
    } 
}
