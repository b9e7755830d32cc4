/*
 * Base for tile visual helpers: subclasses must set sorting order, while sprite randomizing and
 * shadow applying default to doing nothing.
 */
using UnityEngine;
using DG.Tweening;
using SC.Math;
using BitStrap;

using Debug = UnityEngine.Debug;
using UnityEngine.UI;
using DALRITRO.Utilities;

public abstract class STRE_BaseTileHelper : MonoBehaviour
{
    public abstract void SetOrder(int order);

    public virtual void RandomizeTiles(STRE_TileCollection tileCollection) {
    }

    public virtual void ApplyShadow(STRE_TileCollection tileCollection, int shadowMask) {
    }
}
