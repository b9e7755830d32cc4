/*
 * Hands out dialogue containers in random order without repeats until all have been given, then
 * starts a new round.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;
using Random = UnityEngine.Random;

[CreateAssetMenu(menuName = "ScriptableObjects/Challenges/STE/STE_StoneHeadTriggersHelper")]
public class STRE_StoneHeadTriggersHelper : ScriptableObject
{
    [SerializeField] DialogueContainer[] _containersArray = new DialogueContainer[0];

    /// <summary>
    /// Not saved into the asset. It holds how many containers are still unused this round; those
    /// sit at the front of the array.
    /// </summary>
    [NonSerialized]
    int _count;

    public DialogueContainer GetDialogueContainer()
    {
        if (_count == 0)
        {
            _count = _containersArray.Length;
        }
        int index = Random.Range(0, _count);
        DialogueContainer result = _containersArray[index];
        // Moving the pick past the active part bars it until the round resets. For example, 3
        // containers give 3 distinct results before any repeats.
        _containersArray.Swap(index, _count-1);
        _count--;

        return result;
    }
}
