/*
 * Plays a particle effect each time a flash hit is broadcast through the shared data asset. It
 * stays subscribed from Awake to OnDestroy.
 */
namespace DDB {
    using UnityEngine;

    public class DDB_RoadStoneHitEffect : MonoBehaviour {

        [SerializeField]
        DDB_FlashSharedData _sharedData;

        [SerializeField]
        ParticleSystem _particles;

        private void Awake() {
            Subscribe();
        }

        private void OnDestroy() {
            Unsubscribe();
        }

        private void OnHit() {
            _particles.Play();
        }

        private void Subscribe() {
            _sharedData.onHit += OnHit;
        }

        private void Unsubscribe() {
            _sharedData.onHit -= OnHit;
        }
    }
}
