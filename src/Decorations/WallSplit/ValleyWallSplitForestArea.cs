/*
 * Assigns a random crown sprite from the preset to every child sprite renderer, spreading the work
 * across frames with a coroutine. Init must run before Randomize so the preset and sprite list are
 * set.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Decorations.WallSplit
{
    public class ValleyWallSplitForestArea : MonoBehaviour
    {
        private const int kDefaultTreesPerFrame = 128;

        [SerializeField]
        private int _treesPerFrame
            = kDefaultTreesPerFrame;

        private SpriteRenderer[] _trees;

        private ValleyWallSplitDecorationPreset _preset;

        public void Init (ValleyWallSplitDecorationPreset preset)
        {
            _preset = preset;
            CaptureSprites();
        }

        public void Randomize ()
        {
            StartCoroutine(RandomizeCoroutine());
        }

        private System.Collections.IEnumerator RandomizeCoroutine ()
        {
            for (int i = 0, count = _trees.Length; i < count; i++) {
                _trees[i].sprite = _preset.treeCrownSprites.Random();
                // The check follows the assignment, so the yields come after index 0, 128, 256 and
                // so on. With 300 trees, one tree changes in the first frame, then 128, 128 and 43
                // in the frames after.
                if (i % _treesPerFrame == 0) {
                    yield return null;
                }
            }
        }

        private void CaptureSprites ()
        {
            // Every child SpriteRenderer is treated as a tree, including one on this object
            // itself.
            _trees = GetComponentsInChildren<SpriteRenderer>();
        }
    }
}
