/*
 * Runs every EffectVolume found among this object's children at Awake each time Run is called.
 * DamageEffect is a concrete subclass with no members.
 */
using UnityEngine;

namespace Race {
    public abstract class BaseDamageEffect : MonoBehaviour {
        private EffectVolume[] _volumes;

        private void Awake() {
            _volumes = GetComponentsInChildren<EffectVolume>();
        }

        [BitStrap.Button(BitStrap.ExecutionMode.Runtime)]
        public void Run() {
            for (int i = 0, imax = _volumes.Length;i < imax; i++) {
                _volumes[i].Run();
            }
        }
    }

    public class DamageEffect : BaseDamageEffect {
    }
}
