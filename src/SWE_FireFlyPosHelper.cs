/*
 * Hands out scene positions without repeats. Positions are drawn at random from a free pool, which
 * is refilled from the full set whenever it runs empty. During setup, seven positions are drawn
 * first, converted to world space and reserved for the jar fireflies.
 */
using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Utilities;

public class SWE_FireFlyPosHelper : PositionHelper
{
  private const int kFireFliesInJarCount = 7;

  private List<Vector3> _freePoses = new List<Vector3>();
  private List<Vector3> _freeWorldPoses = new List<Vector3>();

  public Vector3 GetPosForSceneFireFly()
  {
    if (_freePoses.Count == 0)
    {
      // After the pool empties it refills from every position, so positions can repeat from that
      // point on.
      _freePoses.AddRange(_positions);
    }

    Vector3 pos = _freePoses.Random();
    _freePoses.RemoveItemBySwap(pos);

    return pos;
  }

  protected override void AddPositions()
  {
    base.AddPositions();

    for (int i = 0; i < kFireFliesInJarCount; i++)
    {
      // These seven local positions are drawn before any scene firefly draws. Scene fireflies
      // therefore get different points until the pool refills.
      _freeWorldPoses.Add(transform.TransformPoint(GetPosForSceneFireFly()));
    }
  }

  public Vector3 GetPosForJarFireFly()
  {
    Vector3 pos = _freeWorldPoses.Random();
    _freeWorldPoses.RemoveItemBySwap(pos);

    return pos;
  }
}
