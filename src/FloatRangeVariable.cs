/*
 * An asset holding a FloatRange value, made from the assets menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Variables/FloatRange", fileName = "FloatRangeVariable")]
public class FloatRangeVariable : BaseVariable<FloatRange>
{
}
