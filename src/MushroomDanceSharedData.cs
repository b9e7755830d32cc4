/*
 * A single asset shared by every dancing mushroom. Each one reads danceFactor when it spawns, and
 * StartDancing and StopDancing broadcast true or false to every subscribed mushroom.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Mushrooms/MushroomDanceSharedData", fileName = nameof(MushroomDanceSharedData))]
public class MushroomDanceSharedData : ScriptableObject
{
    public float danceFactor;
    public event Action<bool> onDancing;

    public void StartDancing()
    {
        onDancing.InvokeSafe(true);
    }

    public void StopDancing()
    {
        onDancing.InvokeSafe(false);
    }
}
