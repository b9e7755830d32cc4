/*
 * Int value asset, created from the ScriptableObjects Variables Int menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Variables/Int", fileName = "IntVariable")]
public class IntVariable : BaseVariable<int>
{
}
