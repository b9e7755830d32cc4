/*
 * Floor tile visuals: picks a random floor sprite, draws the shadow one order above the floor, and
 * picks the shadow sprite by a neighbour-wall bitmask.
 */
using System;
using UnityEngine;
using DG.Tweening;
using SC.Math;
using BitStrap;
using DALRITRO.Utilities;

using Debug = UnityEngine.Debug;
using UnityEngine.UI;

public class STRE_FloorTileHelper : STRE_BaseTileHelper
{
    [SerializeField] private SpriteRenderer floor;
    [SerializeField] private SpriteRenderer shadow;

    public override void RandomizeTiles(STRE_TileCollection tileCollection) {
        floor.sprite = tileCollection.floors.sprites.Random();
    }

    public override void SetOrder(int order) {
        floor.sortingOrder = order + 1;
        shadow.sortingOrder = order + 2;
    }

    public override void ApplyShadow(STRE_TileCollection tileCollection, int shadowMask) {
        // The mask indexes the sprite list directly, so wallShadows needs an entry for every mask
        // value the caller can build.
        shadow.sprite = tileCollection.wallShadows.sprites[shadowMask];
    }
}
