/*
 * Sundews obstacle. At instantiation it builds a pool of sundew damagers sized to the preset's
 * maximum count. When its surface is generated it pops preset.count sundews, places each on the
 * path at fixed spacing, and moves the pass trigger and recycler slave to the last one. The
 * accumulated length extends the generator offset. A hit from any sundew disarms them all and
 * fails the pass unless protected. OnPush returns every sundew to the pool.
 */
using Obstacles.SundewsInternal;
using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Utilities;
public class SundewsObstacle : BaseUsualObstacle
{
    [SerializeField] private SundewsObstaclePreset          _preset;
    [SerializeField] private Transform                      _sundewsRoot;
    private GameObject                      _gameObject;
    private List<SundewDamager>             _sundews;
    private ComponentPool<SundewDamager>    _pool;
    private Transform                       _passTriggerTransform;
    private Transform                       _recyclerSlaveTransform;
    private float                           _length;

    public override UsualObstacleType type              { get { return UsualObstacleType.Sundew; } }
    public override float length                        { get { return _length; } }
    /// <summary>
    /// The next segment begins after the whole row; a base offset of 1 and a length of 6 give 7.
    /// </summary>
    public override float generatorOffset               { get { return base.generatorOffset + _length; } }

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _gameObject             = gameObject;
        _passTriggerTransform   = _passTrigger.transform;
        _recyclerSlaveTransform = _recyclerSlave.transform;
        InitPool();
    }

    public override void OnPush()
    {
        base.OnPush();
        PushSundewsToPool();
    }

    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);
        _gameObject.SetActive(true);
    }

    public override void OnGenerateSurface(BasePathGenerator pathGenerator, Vector2 point)
    {
        base.OnGenerateSurface(pathGenerator, point);
        // Sundews are placed here rather than in OnSpawn because placing them needs the path
        // generator.
        SpawnSundews(pathGenerator);
    }

    private void SpawnSundews(BasePathGenerator pathGenerator)
    {
        // Starts at the obstacle's position; each step snaps it to the path, spawns a sundew
        // there, then advances x.
        Vector2 position = _transform.position;
        _length = 0f;
        for (int count = _preset.count, index = 0; index < count; index++)
        {
            var sundew = _pool.Pop();
            _sundews.Add(sundew);

            pathGenerator.SampleOnce(ref position);
            sundew.Spawn(position);

            // With gap 1 and size 0.5, three sundews sit at x, x + 1.5 and x + 3, and _length ends
            // at 4.5, which includes the spacing after the last one.
            float gap = _preset.gap + _preset.size;
            position.x += gap;
            _length += gap;

            // Only the final sundew moves the pass trigger and recycler slave onto its position.
            if (count - 1 == index)
            {
                var sundewTransform = sundew.transform;
                _passTriggerTransform.position = sundewTransform.position;
                _recyclerSlaveTransform.position = sundewTransform.position;
            }
        }
    }

    private void InitPool()
    {
        // The pool and list are sized to countRange.max, and each pooled sundew gets the hit
        // callback once here, so popped sundews need no further Init.
        int max = _preset.countRange.max;
        _sundews = new List<SundewDamager>(max);
        _pool = new ComponentPool<SundewDamager>(max, _preset.prefab, _sundewsRoot);
        List<SundewDamager> list = _pool.list;
        for (int index = 0; index < max; index++)
        {
            list[index].Init(OnVehicleHit);
        }
    }

    private void OnVehicleHit()
    {
        for (int index = 0, length = _sundews.Count; index < length; index++)
        {
            _sundews[index].DisableDamager();
        }
        PassTriggerHelper.SetFailureIfRequired(ref _passState);
    }

    private void PushSundewsToPool()
    {
        for (int index = 0, length = _sundews.Count; index < length; index++)
        {
            _sundews[index].PushToPool();
        }
        // Leaves the list empty so the next surface generation starts fresh.
        _sundews.ClearIfNotEmpty();
    }
}
