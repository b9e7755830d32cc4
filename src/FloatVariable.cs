/*
 * An asset holding a float value, made from the assets menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Variables/Float", fileName = "FloatVariable")]
public class FloatVariable : BaseVariable<float>
{
}
