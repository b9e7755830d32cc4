/*
 * Asset holding a Color value, made from the Variables menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Variables/Color", fileName = "ColorVariable")]
public class ColorVariable : BaseVariable<Color>
{
}
