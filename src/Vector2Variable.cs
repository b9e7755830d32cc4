/*
 * An asset holding a Vector2 that converts implicitly to a Vector3 whose z is 0.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Variables/Vector2", fileName = "Vector2Variable")]
public class Vector2Variable : BaseVariable<Vector2>
{
	public static implicit operator Vector3(Vector2Variable variable)
	{
		return variable.value;
	}
}
