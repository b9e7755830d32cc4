/*
 * Randomly shows or hides each cloud sprite under this object. Each cloud that is shown gets a
 * random width from the preset. Init must run first, because it stores the preset and captures the
 * cloud sprites and their GameObjects that Randomize walks through.
 */
using UnityEngine;
using DALRITRO.Utilities;
using System.Linq;

namespace Decorations.WallSplit
{
    public class ValleyWallSplitCloudController : MonoBehaviour
    {
        private ValleyWallSplitDecorationPreset _preset;

        private GameObject[] _clouds;

        private SpriteRenderer[] _cloudSprites;

        public void Init (ValleyWallSplitDecorationPreset preset) {
            _preset = preset;
            CaptureClouds();
        }

        public void Randomize ()
        {
            float probability = _preset.cloudRatio;

            for (int i = 0, count = _clouds.Length; i < count; i++) {
                GameObject cloud = _clouds[i];
                // Each cloud is rolled on its own, so cloudRatio is the chance that any one cloud
                // shows, not a fixed share of the clouds.
                bool lucky = RandomUtility.GetLucky(probability);
                cloud.SetActive(lucky);
                if (lucky) {
                    SpriteRenderer sprite = _cloudSprites[i];
                    // The sprite's own height is kept and only the width is replaced with a value
                    // from cloudLengthRange.
                    var size = sprite.sprite.SpriteSize();
                    size.x = _preset.cloudLengthRange.Random();
                    sprite.size = size;
                }
            }
        }

        private void CaptureClouds ()
        {
            // Without includeInactive, only children that are active at Init time are captured.
            _cloudSprites = GetComponentsInChildren<SpriteRenderer>();
            int count = _cloudSprites.Length;
            var gameObjects = new GameObject[count];
            for (int i = 0; i < count; i++) {
                gameObjects[i] = _cloudSprites[i].gameObject;
            }
            _clouds = gameObjects.Distinct().ToArray();
        }
    }
}
