/*
 * A shared asset holding a path generator reference that code assigns. The field is serialized but
 * hidden from the Inspector.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Data/WallBlockRockSharedData",
    fileName = "WallBlockRockSharedData")]
public class WallBlockRockSharedData : ScriptableObject
{
    [HideInInspector]
    public BasePathGenerator pathGenerator;
}
