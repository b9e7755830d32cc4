/*
 * A string variable asset that can be created from the Unity asset menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Variables/String", fileName = "StringVariable")]
public class StringVariable : BaseVariable<string>
{
}
