/*
 * Runs every child EffectVolume cached at Awake, but only while this component is active and
 * enabled; otherwise Run does nothing.
 */
using UnityEngine;

namespace Race {
    public class FailEffect : MonoBehaviour {
        private EffectVolume[] _volumes;

        private void Awake() {
            _volumes = GetComponentsInChildren<EffectVolume>();
        }

        public void Run() {
            if (isActiveAndEnabled) {
                for (int i = 0, imax = _volumes.Length; i < imax; i++) {
                    _volumes[i].Run();
                }
            }
        }
    }
}
