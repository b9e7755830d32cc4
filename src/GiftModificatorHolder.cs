/*
 * Throws gift buckets: Init builds a pool of buckets from the prefab under the bucket root, sized
 * by the preset. Each Use pops one bucket and throws it from the launch point. Init must come
 * first, because Use reads _pool.
 */
using UnityEngine;
using DALRITRO.Utilities;

public class GiftModificatorHolder : BaseModificatorHolder
{
    #region Fields

    [SerializeField]
    private GiftModificatorBucket _bucketPrefab;
    [SerializeField]
    private Transform _bucketRoot;
    [SerializeField]
    private GiftModificatorPreset _preset;
    [SerializeField]
    private Transform _launchPoint;

    private ComponentPool<GiftModificatorBucket> _pool;

    #endregion Fields

    #region Properties

    public override ModificatorHolder type
    {
        get { return ModificatorHolder.Gift; }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Pool size comes from the preset; how the pool behaves when empty is up to ComponentPool.
    /// </summary>
    public void Init()
    {
        _pool = new ComponentPool<GiftModificatorBucket>(_preset.bucketPoolSize, _bucketPrefab, _bucketRoot);
    }

    public void Use()
    {
        GiftModificatorBucket bucket = _pool.Pop();
        bucket.Throw(_launchPoint.position);
    }

    #endregion Methods
}
