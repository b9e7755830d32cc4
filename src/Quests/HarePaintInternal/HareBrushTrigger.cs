/*
 * Wraps the brush-facing collider of a hare: state maps straight onto the collider's enabled flag,
 * and the quest owner given to Init is exposed to whatever reads this trigger.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace Quests.HarePaintInternal
{
    public class HareBrushTrigger : MonoBehaviour
    {
        public Collider2D trigger => _trigger;

        public HarePaintQuest owner => _owner;

        public bool state
        {
            get => _trigger.enabled;
            set => _trigger.enabled = value;
        }

        [SerializeField] private Collider2D _trigger;

        private Action _onVehicleCallback;
        private HarePaintQuest _owner;

        public void Init(HarePaintQuest owner)
        {
            _owner = owner;
        }
    }
}
