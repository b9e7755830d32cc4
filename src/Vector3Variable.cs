/*
 * A Vector3 variable asset that can be created from the Unity asset menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Variables/Vector3", fileName = "Vector3Variable")]
public class Vector3Variable : BaseVariable<Vector3>
{
}
