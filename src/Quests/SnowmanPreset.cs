/*
 * Supplies throw parameters for snowman parts. Each property draws a new value from its range on
 * every read, so each part thrown can get a different speed, angle and torque.
 */
using System;
using UnityEngine;

namespace Quests {
  [CreateAssetMenu(menuName = "ScriptableObjects/Race/Quest/Preset/SnowmanPreset")]
  public class SnowmanPreset : ScriptableObject {
    [SerializeField] FloatRange _partThrowSpeedRange = new FloatRange(0.25f, 0.5f);
    [SerializeField] FloatRange _partThrowAngleRange = new FloatRange(75f, 105f);
    [SerializeField] FloatRange _partThrowTorqueRange = new FloatRange(1f, 2f);

    public float partThrowSpeed => _partThrowSpeedRange.Random();
    public float partThrowAngle => _partThrowAngleRange.Random();
    public float partThrowTorque => _partThrowTorqueRange.Random();
  }
}
