/*
 * A runtime-only visibility flag shared by whatever references this asset; NonSerialized keeps it
 * out of saved data.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Tutorial/TutorialPointerSharedData", fileName = "TutorialPointerSharedData")]
public class TutorialPointerSharedData : ScriptableObject
{
    [System.NonSerialized] public bool isVisible;
}
