/*
 * Serializable settings that pair a GangwayPileProxy prefab with a spawn parent and a selection
 * probability. The prefab is returned both as the base class's generatable and as item. The two
 * string constants equal the serialized field names, so code can look those fields up by name.
 */
using System;
using UnityEngine;

namespace Race.Environment {
  [Serializable]
  public class GangwayPileProxyConfig : BasePoolableGeneratableConfig<GangwayPileProxy> {
    #region Constants
    public const string kItemPropName = "_item";
    public const string kSpawnParentPropName = "_spawnParent";
    #endregion

    #region Fields
    [SerializeField] private GangwayPileProxy _item = null;
    [SerializeField] private Transform _spawnParent = null;

    /// <summary>
    /// Kept in the 0 to 1 range by the attribute; probability returns it unchanged.
    /// </summary>
    [NormalizedRange]
    [SerializeField] private float _probability = 1.0f;
    #endregion

    #region Properties
    public override GangwayPileProxy generatable { get { return _item; } }

    public override float probability { get { return _probability; } }

    public GangwayPileProxy item { get { return _item; } }
    public Transform spawnParent { get { return _spawnParent; } }
    #endregion
  }
}
