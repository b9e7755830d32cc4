/*
 * Asset that maps each modificator name to its UI controller prefab.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/UI/UIModificatorControllerContainer", fileName = "New_UIModificatorControllerContainer")]
public class UIModificatorControllerContainer : BaseKeyValueContainer<ModificatorName, BaseUIModificatorController>
{
    [SerializeField]
    protected BaseUIModificatorController[] _values = new BaseUIModificatorController[0];

    /// <summary>
    /// Builds the lookup from the serialized array, keyed by each value's name. A repeated name
    /// keeps the last entry, and a null entry throws.
    /// </summary>
    protected override void Populate()
    {
        int count = _values.Length;
        _container = new Dictionary<ModificatorName, BaseUIModificatorController>(count, Comparers.ModificatorNameComparer);
        for (int i = 0; i < count; i++)
        {
            BaseUIModificatorController value = _values[i];
            ModificatorName key = value.name;
            _container[key] = value;
        }
    }
}
