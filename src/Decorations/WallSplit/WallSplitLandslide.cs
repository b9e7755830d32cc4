/*
 * Gives the landslide sprite renderer on this object the sprite from the preset. Init must run
 * first to find the renderer and store the preset.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Decorations.WallSplit
{
    public class WallSplitLandslide : MonoBehaviour
    {
        private BaseWallSplitDecorationPreset _preset;

        private SpriteRenderer _sprite;

        public void Init(BaseWallSplitDecorationPreset preset)
        {
            _preset = preset;
            _sprite = GetComponent<SpriteRenderer>();
            // Stops at Init if the renderer is missing, instead of failing later in Randomize.
            ThrowIf.Object.IsNull(_sprite, "SpriteRenderer is not found!");
        }

        public void Randomize ()
        {
            // Assigns whatever landslideSprite returns; nothing here draws a random value.
            _sprite.sprite = _preset.landslideSprite;
        }
    }
}
