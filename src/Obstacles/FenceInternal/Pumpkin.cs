/*
 * A vegetable that picks one of three scales on each spawn, always relative to the scale it had
 * when instantiated. It reports its area multiplied by that scale, so the builder spaces larger
 * pumpkins further apart.
 */
using System;

using DALRITRO.Utilities;

using UnityEngine;

namespace Obstacles.FenceInternal
{

public class Pumpkin : Vegetable
{
    #region Fields
    private static readonly float[] kScales = { 0.8f, 0.9f, 1f };

    private float _unitScale = 1f;
    private Vector3 _originalScale = Vector3.zero;
    #endregion

    #region Properties
    public override float area
    {
        // At scale 0.8 and a base area of 0.1, the builder sees an area of 0.08.
        get { return base.area * _unitScale; }
    }
    #endregion

    #region Methods
    public override void OnInstantiate()
    {
        base.OnInstantiate();

        _originalScale = _transform.localScale;
    }

    public override void OnSpawn(Vector2 point, int rootOrder, int localOrder, Action onVehicleHit)
    {
        base.OnSpawn(point, rootOrder, localOrder, onVehicleHit);
        Randomize();
    }

    private void Randomize()
    {
        _unitScale = kScales.Random();
        _transform.localScale = _unitScale * _originalScale;
    }
    #endregion
}

}
