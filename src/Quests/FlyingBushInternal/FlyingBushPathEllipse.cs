/*
 * Path variant adding serialized horizontal and vertical ellipse scale settings to the base
 * captured-point path.
 */
using BitStrap;
using UnityEngine;

namespace Quests.FlyingBushInternal
{
  public class FlyingBushPathEllipse : FlyingBushPath
  {
    [SerializeField]
    private float _ellipseScaleX = 0.05f;

    [SerializeField]
    private float _ellipseScaleY = 0.07f;
  }
}
