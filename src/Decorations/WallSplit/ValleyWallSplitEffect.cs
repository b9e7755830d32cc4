/*
 * Keeps this effect object active only when its serialized meteorite-shower flag matches the
 * preset's flag, so a matching variant exists for each preset mode.
 */
using UnityEngine;

namespace Decorations.WallSplit
{
    public class ValleyWallSplitEffect : MonoBehaviour
    {
        [SerializeField]
        private bool _isMeteoriteShower;

        public void Init (ValleyWallSplitDecorationPreset preset)
        {
            bool active = _isMeteoriteShower == preset.isMeteoriteShower;
            gameObject.SetActive(active);
        }
    }
}
