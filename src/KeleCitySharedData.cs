/*
 * Asset holding the base and deco generator arrays that KeleCityDecoration adds state points to.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Decorations/Data/KeleCitySharedData", fileName = "KeleCitySharedData")]
public class KeleCitySharedData : ScriptableObject
{
    [HideInInspector]
    public TickableGenerator[]     baseGenerators;

    [HideInInspector]
    public TickableGenerator[]     decoGenerators;
}
