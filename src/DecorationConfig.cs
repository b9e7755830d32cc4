/*
 * Serializable entry that pairs a decoration prefab with a selection probability and an optional
 * spawn parent.
 */
using System;
using UnityEngine;

[Serializable]
public class DecorationConfig : BasePoolRecyclableGeneratableConfig<BaseDecoration>
{
    public const string kPowerupPropName = nameof(_decoration);

    [SerializeField]
    private BaseDecoration _decoration;

    [SerializeField]
    [NormalizedRange]
    private float _probability = 1;

    [SerializeField]
    private Transform _spawnParent;

    public override BaseDecoration generatable => _decoration;

    /// <summary>
    /// The effective weight is the inspector value times the prefab's factor, e.g. 0.5 × 2 = 1.
    /// </summary>
    public override float probability => _probability * _decoration.probabilityFactor;

    public Transform spawnParent => _spawnParent;
}
