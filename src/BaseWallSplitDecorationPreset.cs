/*
 * Base preset supplying rock sprites for wall-split decorations. Landslide sprites are handed out
 * in rotation, starting next to a random index. Wall sprites are picked at random. Both return
 * null when their array is empty.
 */
using DALRITRO.Utilities;
using UnityEngine;

public abstract class BaseWallSplitDecorationPreset : BasePreset
{
    [Header("Rocks")]
    [SerializeField] protected Sprite[] _landslideSprites = null;
    [SerializeField] protected Sprite[] _wallSprites = null;

    private int _landslideIndex = -1;

    public Sprite landslideSprite
    {
        get
        {
            int count = _landslideSprites.Length;
            if (count > 0)
            {
                if (_landslideIndex < 0) _landslideIndex = Random.Range(0, count);
                // For example, with 3 sprites and a random start of 1, successive reads return
                // indices 2, 0, 1, 2.
                _landslideIndex = (_landslideIndex + 1) % count;
                return _landslideSprites[_landslideIndex];
            }

            return null;
        }
    }

    public Sprite wallSprite
    {
        get => _wallSprites.Length > 0 ? _wallSprites.Random() : null;
    }
}
