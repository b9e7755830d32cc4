/*
 * Wall tile for a wall with no wall above it. It picks random wall and ceiling sprites, with the
 * ceiling sorted eight orders above the wall; only its ceiling pool differs from the full variant.
 */
using System;
using UnityEngine;
using DG.Tweening;
using SC.Math;
using BitStrap;
using DALRITRO.Utilities;

using Debug = UnityEngine.Debug;
using UnityEngine.UI;

public class STRE_WallTileHelper : STRE_BaseTileHelper
{
    [SerializeField] private SpriteRenderer wall;
    [SerializeField] private SpriteRenderer ceil;

    public override void RandomizeTiles(STRE_TileCollection tileCollection) {
        wall.sprite = tileCollection.walls.sprites.Random();
        ceil.sprite = tileCollection.ceils.sprites.Random();
    }

    public override void SetOrder(int order) {
        wall.sortingOrder = order + 4;
        ceil.sortingOrder = order + 12;
    }
}
