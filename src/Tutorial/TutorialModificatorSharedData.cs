/*
 * Asset shared among tutorial components holding one runtime-only flag, which is never saved and
 * is false whenever the asset loads.
 */
using System;
using UnityEngine;


namespace Tutorial
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Tutorial/ModificatorSharedData",
                     fileName = "ModificatorSharedData")]
    public class TutorialModificatorSharedData : ScriptableObject
    {
        [NonSerialized] public bool showExtraEffects;
    }
}
