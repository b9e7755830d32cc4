/*
 * A pooled group of flower spots. On instantiation it caches the transforms of its
 * FlowersClusterPlaceholder children and takes the shared FlowerPool. OnSpawn moves the cluster to
 * a point and pops one flower onto each spot, tracking them in _flowers, and OnPush sends them all
 * back and empties the list. Init only hands the quest obstacle to the pass trigger.
 */
using System.Collections.Generic;
using DALRITRO.Utilities;
using UnityEngine;

namespace Quests.FlowersInternal
{
  public class FlowersCluster : PoolRecyclable<FlowersCluster>
  {
    [SerializeField] private ObstaclePassTriggerExit _passTrigger = null;

    private Transform _transform = null;
    private Transform[] _placeholders = null;
    private FlowerPool _pool = null;
    private List<Flower> _flowers = new List<Flower>();

    public override void OnInstantiate()
    {
      base.OnInstantiate();
      _transform = transform;
      _pool = UnityAutoSingleton<FlowerPool, UnityAutoSingleton.MortalAspect>.I;
      InitPlaceholders();
    }

    public void Init(BaseQuestObstacle owner)
    {
      _passTrigger.Init(owner);
    }

    public override void OnPush()
    {
      ClearFlowers();
    }

    public void OnSpawn(Vector2 point)
    {
      _transform.position = point;
      SpawnFlowers();
    }

    private void SpawnFlowers()
    {
      for (int i = 0, length = _placeholders.Length; i < length; i++)
      {
        Transform placerholder = _placeholders[i];
        // The pool parents the flower to this spot, and its round-robin hands neighbouring spots
        // successive prefabs.
        Flower flower = _pool.Pop(placerholder);
        flower.Spawn();
        _flowers.Add(flower);
      }
    }

    private void ClearFlowers()
    {
      for (int i = 0, length = _flowers.Count; i < length; i++)
      {
        _flowers[i].PushToPool();
      }

      _flowers.ClearIfNotEmpty();
    }

    private void InitPlaceholders()
    {
      // By default this finds only active objects and includes a component on the cluster root
      // itself.
      FlowersClusterPlaceholder[] components = GetComponentsInChildren<FlowersClusterPlaceholder>();
      int count = components.Length;
      _placeholders = new Transform[count];

      for (int i = 0; i < count; i++)
      {
        _placeholders[i] = components[i].transform;
      }
    }
  }
}
