/*
 * Holds four fixed tuning values for a hare-and-carrot quest: a speed factor, a screen-edge offset
 * and the speed and torque of a carrot throw.
 */
using UnityEngine;

namespace Quests {
  [CreateAssetMenu(menuName = "ScriptableObjects/Race/Quest/Preset/HareCarrotPreset")]
  public class HareCarrotPreset : ScriptableObject {
    [SerializeField] float _speedFactor = 0.85f;
    [SerializeField] float _screenEdgeOffset = 0.25f;
    [SerializeField] float _carrotThrowSpeed = 1.5f;
    [SerializeField] float _carrotThrowTorque = 1.0f;

    public float speedFactor => _speedFactor;
    public float screenEdgeOffset => _screenEdgeOffset;
    public float carrotThrowSpeed => _carrotThrowSpeed;
    public float carrotThrowTorque => _carrotThrowTorque;
  }
}
