/*
 * Settings for a salt quest: the detonator's press duration and vertical velocity threshold, salt
 * pile prefabs with their piece sprites and offset, an explode delay, and nested data describing
 * how pieces explode and are then collected.
 */
using UnityEngine;
using UnityEngine.Serialization;
using DALRITRO.Utilities;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Obstacles/SaltQuestPreset", fileName = "SaltQuestPreset")]
public class SaltQuestPreset : ScriptableObject
{
    [System.Serializable]
    public struct CollectablesData
    {
        [System.Serializable]
        public struct Collect
        {
            public Vector3 collectScale;
            /// <summary>
            /// FormerlySerializedAs lets assets saved under the old field names keep their values
            /// after a rename; removing these attributes would reset those fields in existing
            /// assets.
            /// </summary>
            [FormerlySerializedAs ("collectTreshold")]
            public float collectThreshold;
            public float speed;
            [FormerlySerializedAs ("scaleChangeTreshold")]
            public float scaleChangeThreshold;
        }

        [System.Serializable]
        public struct Explode
        {
            public Vector3Range offsetRange;
            public float force;
            public float moveSpeed;
            public float rotateSpeed;
        }
        
        [FormerlySerializedAs ("_explodeData")]
        [SerializeField] Explode _explode;
        public Explode explode => _explode;

        [FormerlySerializedAs ("_collectData")]
        [SerializeField] Collect _collect;
        public Collect collect => _collect;
    }

    public float pressDuration => _pressDuration;
    /// <summary>
    /// The property keeps the old spelling while the field was renamed; the attribute on the field
    /// maps stored data from the old name.
    /// </summary>
    public float pressVerticalVelTreshold => _pressVerticalVelThreshold;

    public float explodeDelay => _explodeDelay;

    public SaltPile[] pilePrefabs => _pilesPrefabs;
    public float pileOffset => _pileOffset;
    /// <summary>
    /// A new sprite is picked from _pilePieceSprites on every read.
    /// </summary>
    public Sprite pilePieceSprite => _pilePieceSprites.Random();

    public CollectablesData collectablesData => _collectablesData;
    
    [Header("Detonator")]
    [SerializeField] float _pressDuration;
    [FormerlySerializedAs ("_pressVerticalVelTreshold")]
    [SerializeField] float _pressVerticalVelThreshold;
    
    [Header("Pile")]
    [SerializeField] SaltPile[] _pilesPrefabs;
    [SerializeField] Sprite[] _pilePieceSprites;
    [SerializeField] float _pileOffset;
    [SerializeField] float _explodeDelay;

    [Header("Collectables")]
    [SerializeField] CollectablesData _collectablesData;
}
