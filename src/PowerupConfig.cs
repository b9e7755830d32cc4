/*
 * Pairs a powerup prefab with a base weight. The weight actually used is that base times the
 * prefab's probabilityFactor, for example 0.6 × 0 = 0 while a bubble is in use.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

[Serializable]
public class PowerupConfig : BasePoolRecyclableGeneratableConfig<BasePowerup>
{
	/// <summary>
	/// Holds the serialized field's name, for looking it up by name.
	/// </summary>
	public const string kPowerupPropName = nameof(_powerup);
    
	[SerializeField]
	private BasePowerup _powerup = default;
	public override BasePowerup generatable { get { return _powerup; } }
	public BasePowerup powerup { get { return _powerup; } }
    
	[SerializeField, NormalizedRange]
	private float _probability = 1f;
	public override float probability { get { return _probability * _powerup.probabilityFactor; } }
}
