/*
 * A pooled path built from its children's local positions, captured on instantiation or through an
 * inspector button, with its total length measured as a closed loop. Pool pushes and pops do
 * nothing.
 */
using System;
using BitStrap;
using UnityEngine;

namespace Quests.FlyingBushInternal
{
  public class FlyingBushPath : Poolable<FlyingBushPath>
  {
    public float distance { get { return _distance; } }

    public Vector3[] positions { get { return _positions; } }

    [SerializeField]
    [Range(0.1f, 10f)]
    protected float _scale = 1f;

    [SerializeField]
    [HideInInspector]
    private float _currentScale = 1f;

    [SerializeField]
    [HideInInspector]
    private Vector3[] _positions = null;

    private float _distance = 0f;

    public override void OnInstantiate()
    {
      base.OnInstantiate();
      CapturePositions();
      CalculatePathDistance();
    }

    public override void OnPop()
    {

    }

    public override void OnPush()
    {

    }

    protected void CalculatePathDistance()
    {
      _distance = 0f;

      for (int i = 0; i < positions.Length; i++)
      {
        Vector3 from = positions[i];
        // The modulo joins the last point back to the first; e.g. points (0,0), (3,0), (3,4) give
        // 3 + 4 + 5 = 12. Vector2.Distance ignores z, and no points give a length of 0.
        Vector3 to = positions[(i + 1) % positions.Length];
        _distance += Vector2.Distance(from, to);
      }
    }

    [Button]
    protected void CapturePositions()
    {
      Transform transform = this.transform;
      int count = transform.childCount;
      _positions = new Vector3[count];

      for (int i = 0; i < count; i++)
      {
        // Child order sets path order, and positions are relative to the path object.
        _positions[i] = transform.GetChild(i).localPosition;
      }
    }
  }
}
