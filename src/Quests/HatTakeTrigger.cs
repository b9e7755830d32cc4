/*
 * Wraps the collider the hat is taken through. Init stores a single callback, which fires when a
 * collider tagged CollectableTaker that carries a BaseCollectableTaker enters; state turns the
 * collider on and off.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

namespace Quests
{
    public class HatTakeTrigger : MonoBehaviour
    {
        [SerializeField]
        private Collider2D _trigger;

        private Action _onTake;

        public Collider2D trigger { get { return _trigger; } }

        public bool state
        {
            get { return _trigger.enabled; }
            set { _trigger.enabled = value; }
        }

        public void Init(Action onTake)
        {
            _onTake = onTake;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("CollectableTaker"))
            {
                var taker = other.GetComponent<BaseCollectableTaker>();
                // Tagged colliders without the taker component are ignored, and InvokeSafe
                // tolerates Init never having been called.
                if (null != taker)
                {
                    DelegateUtility.InvokeSafe(_onTake);
                }
            }
        }
    }
}
