/*
 * Serializable config that pairs a distance with a marker prefab, and a list type of these
 * configs; DistanceMarkerGenerator reads them to create markers.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

[Serializable]
public class DistanceMarkerConfig : BaseRecyclableDistanceGeneratableConfig<BaseDistanceMarker>
{
    /// <summary>
    /// Holds the backing field's name for code that looks up the serialized property by name.
    /// </summary>
    public const string kMarkerPropName = nameof(_marker);
    [SerializeField] private BaseDistanceMarker _marker = null;

    public override BaseDistanceMarker generatable => _marker;

    public BaseDistanceMarker marker => _marker;
}

[Serializable]
public class DistanceMarkerConfigList : BaseRecyclableDistanceGeneratableConfigList<BaseDistanceMarker, DistanceMarkerConfig>
{
}
