/*
 * Concrete serializable list type for powerup configs.
 */
using System;

[Serializable]
public class PowerupConfigList : BasePoolRecyclableGeneratableConfigList<BasePowerup, PowerupConfig>
{}
