/*
 * Wall tile used when another wall sits directly above it. It picks random wall and full-ceiling
 * sprites and sorts the ceiling eight orders above the wall.
 */
using System;
using UnityEngine;
using DG.Tweening;
using SC.Math;
using BitStrap;
using DALRITRO.Utilities;

using Debug = UnityEngine.Debug;
using UnityEngine.UI;

public class STRE_WallFullTileHelper : STRE_BaseTileHelper
{
    [SerializeField] private SpriteRenderer wall;
    [SerializeField] private SpriteRenderer ceil;

    public override void RandomizeTiles(STRE_TileCollection tileCollection) {
        wall.sprite = tileCollection.walls.sprites.Random();
        ceil.sprite = tileCollection.fullCeils.sprites.Random();
    }

    public override void SetOrder(int order) {
        wall.sortingOrder = order + 4;
        ceil.sortingOrder = order + 12;
    }
}
