/*
 * Describes a randomized rainbow: its placement, a main texture with an alpha range, a mask
 * texture, and the durations for fading in, staying and fading out. Every getter picks again on
 * each read. Durations come from Random() on their range, and list entries come from
 * GetItemByProbabilities, which uses each entry's probability. Empty lists fall back to a default:
 * data gives Data.Default, mainTexture gives ProbableAlphaTexture.Default, and maskTexture gives
 * null, so a caller has to handle a missing mask.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Weather/RainbowWeatherPreset")]
public class RainbowWeatherPreset : ScriptableObject
{
    /// <summary>
    /// Used as the rotation axis, so _angle turns the rainbow in the XY plane around Z. For
    /// example, 90 degrees turns the X direction into Y.
    /// </summary>
    private static readonly Vector3 kForward = Vector3.forward;

    [Serializable]
    public struct Data : IProbable
    {
        [SerializeField, NormalizedRange]
        private float _probability;

        [SerializeField]
        public Vector2 position;
        [SerializeField]
        public Vector2 _scale;
        [SerializeField]
        private float _angle;

        public Quaternion rotation => Quaternion.AngleAxis(_angle, kForward);
        public Vector3 scale
        {
            get
            {
                // Casting a Vector2 to a Vector3 sets z to 0, so z is forced to 1 so that the z
                // axis is not flattened. For example, _scale (2, 0.5) becomes (2, 0.5, 1).
                var s = (Vector3)_scale;
                s.z = 1f;
                return s;
            }
        }

        public float probability => _probability;

        public static readonly Data Default = new Data
        {
            _probability = 1f,
            position = Vector2.zero,
            _scale = Vector2.one,
            _angle = 0f,
        };
    }

    [Serializable]
    public struct ProbableAlphaTexture : IProbable
    {
        /// <summary>
        /// Matches the name of the texture field below.
        /// </summary>
        public const string kTexturePropName = "texture";

        [SerializeField, NormalizedRange]
        private float _probability;
        [SerializeField, MinMaxRange(0f, 1f)]
        private FloatRange _alphaRange;
        [SerializeField]
        public Texture2D texture;

        public float alpha => _alphaRange.Random();
        public FloatRange alphaRange => _alphaRange;
        public float probability => _probability;

        /// <summary>
        /// The alpha range has equal ends, so the alpha for the default is always 0.5.
        /// </summary>
        public static readonly ProbableAlphaTexture Default = new ProbableAlphaTexture
        {
            _probability = 1f,
            _alphaRange = new FloatRange(0.5f, 0.5f),
            texture = Texture2D.whiteTexture,
        };
    }

    [Serializable]
    public struct ProbableTexture : IProbable
    {
        public const string kTexturePropName = "texture";

        [SerializeField, NormalizedRange]
        private float _probability;
        [SerializeField]
        public Texture2D texture;

        public float probability => _probability;

        public static readonly ProbableTexture Default = new ProbableTexture
        {
            _probability = 1f,
            texture = Texture2D.whiteTexture,
        };
    }

    [Serializable]
    public class DataList : CustomPropertyArray<Data> { }
    [Serializable]
    public class TextureList : CustomPropertyArray<ProbableTexture> { }
    [Serializable]
    public class AlphaTextureList : CustomPropertyArray<ProbableAlphaTexture> { }

    [SerializeField]
    private Vector2 _offset = Vector2.zero;
    [SerializeField]
    protected FloatRange _inDurationRange = new FloatRange(2.5f, 4f);
    [SerializeField]
    protected FloatRange _aliveDurationRange = new FloatRange(5f, 10f);
    [SerializeField]
    protected FloatRange _outDurationRange = new FloatRange(2.5f, 4f);

    [SerializeField]
    private DataList _datas;
    [SerializeField]
    private AlphaTextureList _mainTextures;
    [SerializeField]
    private TextureList _maskTextures;

    public Vector2 offset => _offset;

    /// <summary>
    /// Each read draws a new duration, so read each one once per rainbow.
    /// </summary>
    public float inDuration => _inDurationRange.Random();
    public float aliveDuration => _aliveDurationRange.Random();
    public float outDuration => _outDurationRange.Random();

    public Data data
    {
        get
        {
            // The whole entry is returned, so the position, rotation and scale of one rainbow all
            // come from the same pick.
            var datas = _datas.list;
            return datas.Length > 0 ?
                datas.GetItemByProbabilities() :
                Data.Default;
        }
    }
    public ProbableAlphaTexture mainTexture
    {
        get
        {
            // Returning the struct keeps each texture together with its own alpha range. Its alpha
            // getter still draws a new value on each read.
            var textures = _mainTextures.list;
            return textures.Length > 0 ?
                textures.GetItemByProbabilities() :
                ProbableAlphaTexture.Default;
        }
    }
    public Texture2D maskTexture
    {
        get
        {
            var textures = _maskTextures.list;
            // Gives null when the list is empty, unlike the other two getters, which fall back to
            // a default.
            return textures.Length > 0 ?
                textures.GetItemByProbabilities().texture :
                null;
        }
    }
}
