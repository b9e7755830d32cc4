/*
 * Asset holding the tilt range for oasis trees; each read of angle or rotation draws a new value
 * from the range.
 */
using UnityEngine;

namespace Race.Environment {
  [CreateAssetMenu(menuName = "ScriptableObjects/Race/Decorations/Presets/OasisTreePreset", fileName = "OasisTreePreset")]
  public class OasisTreePreset : ScriptableObject {
    [SerializeField] private FloatRange _angleRange = new FloatRange(-10.0f, 10.0f);

    public float angle { get { return _angleRange.Random(); } }
    public Quaternion rotation { get { return Quaternion.Euler(0.0f, 0.0f, _angleRange.Random()); } }
  }
}
