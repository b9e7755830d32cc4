/*
 * A collectable berry that must first be linked to its cluster by Init, which also caches its
 * sprite, collider, audio and particle components. Restore and pickup both use those cached
 * components. When a collider tagged CollectableTaker that carries a BaseCollectableTaker enters,
 * the berry disables its collider and sprite, plays its sound and particle burst, and calls the
 * cluster's Perform.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Quests.AshberryInternal
{
    public class Ashberry : MonoBehaviour
    {
        static private readonly FloatRange kPitchRange = new FloatRange(0.9f, 1.1f);

        [SerializeField] private RawSpriteContainer _sprites;

        private SpriteRenderer _sprite;
        private Collider2D _collider;
        private AudioSource _audio;
        private ParticleSystem _pop;

        // Кластер ягод
        private AshberryCluster _cluster;
        // Поднята ли ягода
        private bool _isTaken;

        public void Init(AshberryCluster cluster)
        {
            _cluster = cluster;

            _sprite = GetComponent<SpriteRenderer>();
            _collider = GetComponent<Collider2D>();
            _audio = GetComponent<AudioSource>();
            _pop = GetComponentInChildren<ParticleSystem>();
        }

        public void Restore()
        {
            // Clearing the flag lets the berry be taken again after its cluster is reused.
            _isTaken = false;
            _collider.enabled = true;
            // Each restore draws a new pitch between 0.9 and 1.1, a random sprite from the
            // container and a random horizontal flip.
            _audio.pitch = kPitchRange.Random();
            _sprite.sprite = _sprites.random;
            _sprite.flipX = RandomUtility.trueOrFalse;
            _sprite.enabled = true;
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("CollectableTaker"))
            {
                BaseCollectableTaker taker = other.GetComponent<BaseCollectableTaker>();
                if (taker != null)
                {
                    OnTake();
                }
            }
        }

        private void OnTake()
        {
            // Once the flag is set, further entries do nothing until Restore clears it.
            if (_isTaken) return;
            _isTaken = true;

            _collider.enabled = false;
            _sprite.enabled = false;
            _audio.Play();
            _pop.Play();
            _cluster.Perform();
        }
    }
}
