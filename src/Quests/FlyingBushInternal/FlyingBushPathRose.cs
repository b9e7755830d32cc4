/*
 * Path variant adding a serialized petal count, limited to 2..15, to the base captured-point path.
 */
using System;
using BitStrap;
using UnityEngine;

namespace Quests.FlyingBushInternal
{
  public class FlyingBushPathRose : FlyingBushPath
  {
    [Tooltip("There will be double petals if petals count is even.")]
    [SerializeField]
    [Range(2, 15)]
    private int _petals = 2;
  }
}
