/*
 * Inspector-configured item preset that links a modificator name to a probability and a
 * normalizable flag, and reports its item type as Custom.
 */
using UnityEngine;

using DALRITRO.Items;


[CreateAssetMenu(menuName = "ScriptableObjects/Items/Custom/CustomItemPreset")]
public class CustomItemPreset : ItemBasePreset
{
    [Header("CustomItemPreset")]
    [SerializeField]
    private ModificatorNameStableEnum _modName;

    [SerializeField]
    private float _probability;

    [SerializeField]
    private bool _isNormalizable;

    public ModificatorName modName
    {
        get
        {
            // The field is stored as a stable-enum wrapper; the getter unwraps it to the plain
            // ModificatorName.
            return _modName.value;
        }
    }

    public float probability
    {
        get
        {
            return _probability;
        }
    }

    public bool isNormalizable
    {
        get
        {
            return _isNormalizable;
        }
    }

    public override ItemType type
    {
        get
        {
            return ItemType.Custom;
        }
    }
}
