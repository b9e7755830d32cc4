/*
 * Generic UI controller whose modificator name is set per instance in the inspector.
 */
using UnityEngine;

public class UIModificatorController : BaseUIModificatorController
{
    [SerializeField] protected ModificatorNameStableEnum _name;

    public override ModificatorName name
    {
        get
        {
            return _name;
        }
    }
}
