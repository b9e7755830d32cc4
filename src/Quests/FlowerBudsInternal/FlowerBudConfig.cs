/*
 * Serializable generator entry for one bud prefab with a spawn weight in 0..1 and a pool size. Its
 * probability reads 0 while isDone or isOccupied is set, otherwise the stored weight.
 */
using System;
using UnityEngine;

namespace Quests.FlowerBudsInternal
{
  [Serializable]
  public class FlowerBudConfig : BaseGeneratableConfig<FlowerBud>
  {
    [SerializeField]
    [NormalizedRange]
    private float _probability = 1f;

    [SerializeField]
    private FlowerBud _flowerBud = null;

    [SerializeField]
    private int _poolSize = 1;

    public bool isDone { get; set; } = false;

    public bool isOccupied { get; set; } = false;

    public override FlowerBud generatable => _flowerBud;

    public override float probability => (isDone || isOccupied) ? 0f : _probability;

    public int poolSize => _poolSize;
  }
}
