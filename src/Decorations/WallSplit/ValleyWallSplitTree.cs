/*
 * Shows or hides one tree at random. Visible trees get a crown and a trunk sprite drawn separately
 * from the preset. Init must run first to cache the GameObject and preset.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Decorations.WallSplit
{
    public class ValleyWallSplitTree : MonoBehaviour
    {
        [SerializeField]
        private SpriteRenderer _crown;

        [SerializeField]
        private SpriteRenderer _trunk;

        private GameObject _gameObject;

        private ValleyWallSplitDecorationPreset _preset;

        public void Init (ValleyWallSplitDecorationPreset preset)
        {
            _gameObject = gameObject;
            _preset = preset;
        }

        public void Randomize ()
        {
            // The chance of being shown comes from the preset's treeProbability. A hidden tree
            // keeps the sprites from its last shown roll.
            bool active = _preset.treeProbability.GetLucky();
            _gameObject.SetActive(active);
            if (active) {
                _crown.sprite = _preset.treeCrownSprites.Random();
                _trunk.sprite = _preset.treeTrunkSprites.Random();
            }
        }
    }
}
